/*
 * Defines the classification for objects with OCR text, declaring one meta property,
 * OCRTEXT_PROPERTY_UID. OCRQueryClassification declares the same UID, so OCR queries and OCR-text
 * objects refer to one property.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithOCRTextClassification : SystemClassification
    {
        public ObjectWithOCRTextClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName           = "SYSCLS_OBJECTWITHOCRTEXT";
            CodedNamespace      = "System.Classification.Scan"; 
            CodedDescription    = "OCR search optimized Text classification object";

            DefineMetaProperties(new List<Guid>{OCRTEXT_PROPERTY_UID} );
        }
        public static Guid GUID = new Guid("672AFCE4-3DF4-4A61-A965-0BC4880E6ADE");
        /// <summary>
        /// String name that goes with OCRTEXT_PROPERTY_UID on the next line.
        /// </summary>
        public static string OCRTEXT_PROPERTY_NAME = "OCRTEXT";
        public static readonly Guid OCRTEXT_PROPERTY_UID = Guid.Parse("32e9eb6d-0fcd-4711-966f-3713b94af199");

    }
}
