using System;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Class for Hololens Anchor Transfer Batch classification
    /// </summary>
    public class HoloLensAnchorTransferBatchClassification : SystemClassification
    {
        /// <summary>
        /// Gets HoloLens Anchor Transfer Batch classification
        /// </summary>
        public static Guid GUID = new Guid("19AFB23D-F7FF-4F1D-BB3C-BE93513CB989");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public HoloLensAnchorTransferBatchClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            // Anchor transfer batches are stored as file documents and have no metaproperties of
            // their own.
            CodedName = "SYSCLS_HOLOLENSANCHORTRANSFERBATCH";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "HoloLens Anchor Transfer Batch classification object";
        }

        /// <summary>
        /// Gets the System.FileDocumentClassification object instance, which this classification is derived from.
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                return Environment.CYVIVEXDataFactory().MetaClass(FileDocumentClassification.GUID);
            }
            set { throw new NotSupportedException(); }
        }
    }
}
