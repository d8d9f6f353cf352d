using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Class for Filedocument classification
    /// </summary>
    public class FileDocumentClassification : SystemClassification
    {
        /// <summary>
        /// Gets filedocument guid
        /// </summary>
        public static Guid GUID = new Guid("01475137-5028-400B-8E03-AB66C2444D30");

        /// <summary>
        /// The file type property is inherited by every classification that derives from file
        /// documents.
        /// </summary>
        public static string FILETYPE_PROPERTY_NAME = "FILETYPE";
        public static readonly Guid FILETYPE_PROPERTY_UID = Guid.Parse("f0f47d94-a123-4525-9f35-f824b1017a33");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public FileDocumentClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_FILEDOCUMENT";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "Filedocument classification object";

            DefineMetaProperties(new List<Guid>() { FILETYPE_PROPERTY_UID });
        }

        /// <summary>
        /// Gets the System.DocumentClass classification object instance, which this classification is derived from.
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // File documents sit directly under the document classification.
                return Environment.CYVIVEXDataFactory().MetaClass(DocumentClassification.GUID);
            }

            set { throw new NotSupportedException(); }
        }
    }
}
