/*
 * Declares the OCR inventory classification, which adds one meta property for scanned OCR text and
 * names InventoryClassification as its parent.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class OCRInventoryClassification : SystemClassification
    {
        public static Guid GUID = new Guid("A5096607-3013-43BD-BB54-6B849B810496");

        public static String OCR_PROPERTY_NAME = "SCANNED_OCR_TEXT";
        public static readonly Guid OCR_PROPERTY_UID = Guid.Parse("f1e9cde4-446a-49a3-bace-70d09f23241f");

        public OCRInventoryClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_OCR_INVENTORY";
            CodedNamespace = "System.Classification.Inventory";
            CodedDescription = "OCR Inventory Object";

            DefineMetaProperties(new List<Guid> { OCR_PROPERTY_UID });
        }

        /// <summary>
        /// The parent is fetched from the data factory on each read rather than stored, so it
        /// follows whatever MetaClass the factory returns for InventoryClassification.GUID. The
        /// setter throws NotSupportedException.
        /// </summary>
        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(InventoryClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
