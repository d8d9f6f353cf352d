/*
 * Declares the URL document classification, which adds one URL meta property and names
 * DocumentClassification as its fixed parent.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class UrlDocumentClassification : SystemClassification
    {
        public static Guid GUID = new Guid("D9890FE0-5C34-11E3-949A-0800200C9A66");
        public static string URL_PROPERTY_NAME = "URL";
        public static readonly Guid URL_PROPERTY_UID = Guid.Parse("8e353b1f-15db-47ee-9911-dabfaa1ca16d");

        public UrlDocumentClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_URLDDOCUMENT";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "URL document classification object";
            // Copies the coded description set on the line above, so this line must stay after
            // that assignment.
            Description = CodedDescription;
            DefineMetaProperties(new List<Guid> { URL_PROPERTY_UID });
        }

        public override MetaClass Inheritance
        {
            // The parent is looked up from the data factory on every read, and the setter throws
            // NotSupportedException.
            get => Environment.CYVIVEXDataFactory().MetaClass(DocumentClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
