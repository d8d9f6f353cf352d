using System;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Class for media document classification
    /// </summary>
    public class MediaDocumentClassfication : SystemClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("1282B5E6-2CBB-40CC-85E9-AECEA5F77E9A");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public MediaDocumentClassfication(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            // The class name is spelled differently from its file name, and references must use
            // the class name as it stands.
            CodedName = "SYSCLS_MEDIAFILEDOCUMENT";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "Media document classification object";
        }

        /// <summary>
        /// Gets the System.FiledocumentClassification object instance, which this classification is derived from.
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Media documents derive from file documents and add no metaproperties.
                return Environment.CYVIVEXDataFactory().MetaClass(FileDocumentClassification.GUID);
            }
            set { throw new NotSupportedException(); }
        }
    }
}
