using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Class for thumbnailed document classification
    /// </summary>
    public class ThumbnailedDocumentClassification : SystemClassification
    {
        /// <summary>
        /// Gets thumbnailed document classification
        /// </summary>
        public static Guid GUID = new Guid("000018DC-EE01-4587-BE8B-FAE430F51FC1");

        /// <summary>
        /// The object container matches thumbnail properties by this name, so renaming it stops
        /// container thumbnails from being found.
        /// </summary>
        public static string THUMBNAIL_PROPERTY_NAME = "THUMBNAIL";
        public static readonly Guid THUMBNAIL_PROPERTY_UID = Guid.Parse("fd8c7e8e-e92b-4e4c-988b-5eb2f14487b1");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public ThumbnailedDocumentClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_THUMBNAILEDDOCUMENT";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "Thumbnailed document classification object";
            Description = CodedDescription;

            DefineMetaProperties(new List<Guid>() { THUMBNAIL_PROPERTY_UID});
        }

        /// <summary>
        /// Gets the System.DocumentClass classification object instance, which this classification is derived from.
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // Thumbnailed documents derive directly from documents, not from file documents.
                return Environment.CYVIVEXDataFactory().MetaClass(DocumentClassification.GUID);
            }

            set { throw new NotSupportedException(); }
        }
    }
}
