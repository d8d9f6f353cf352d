/*
 * Declares the inventory classification, which OCRInventoryClassification names as its parent. It
 * has only a fixed GUID and coded texts, with no meta properties.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class InventoryClassification : SystemClassification
    {
        public static Guid GUID = new Guid("B9E3CD22-E3A8-4146-907D-E0D6EED56572");

        public InventoryClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_INVENTORY";
            CodedNamespace = "System.Classification.Inventory";
            CodedDescription = "Inventory Object";
        }
    }
}
