/*
 * Declares the inventory collector classification in the System.Classification.Inventory
 * namespace. It has a fixed GUID and coded texts, with no meta properties and no parent override.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class InventoryCollectorClassification : SystemClassification
    {
        public static Guid GUID = new Guid("1408A644-29B5-4972-95B4-001910134DFF");

        public InventoryCollectorClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_INVENTORYCOLLECTOR";
            CodedNamespace = "System.Classification.Inventory";
            CodedDescription = "Inventory Collector Object";
        }
    }
}
