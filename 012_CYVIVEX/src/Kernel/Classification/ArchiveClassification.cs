using System;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Class for archive classification
    /// </summary>
    public class ArchiveClassification : SystemClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("EED66D5A-201F-4F2A-ADF7-0D3DD67EB044");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public ArchiveClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ARCHIVE";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "Archive classification object";
        }

        /// <summary>
        /// Gets the System.FiledocumentClassification object instance, which this classification is derived from.
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Archives derive from file documents, which in turn derive from documents.
                return Environment.CYVIVEXDataFactory().MetaClass(FileDocumentClassification.GUID);
            }
            set { throw new NotSupportedException(); }
        }
    }
}
