using System;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Class for document classification
    /// </summary>
    public class DocumentClassification : SystemClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("09760801-26D0-4597-90DF-3FD532931097");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public DocumentClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            // Base document classification and the root of the document chain, with no
            // metaproperties and no parent override.
            CodedName = "SYSCLS_DOCUMENT";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "Document classification object";
        }
    }
}
