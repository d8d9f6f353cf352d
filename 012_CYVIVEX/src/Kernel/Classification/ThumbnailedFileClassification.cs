using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ThumbnailedFileClassification : SystemClassification
    {
        /// <summary>
        /// Gets thumbnailed file classification
        /// </summary>
        public static Guid GUID = new Guid("99864FC5-AF0A-450D-B7E2-A3357BFCD54A");

        /// <summary>
        /// This name has the same value as the one in the thumbnailed document classification,
        /// which has no uid of its own here.
        /// </summary>
        public static string THUMBNAIL_PROPERTY_NAME = "THUMBNAIL";

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public ThumbnailedFileClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_THUMBNAILEDFILE";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "Thumbnailed file classification object (old)";
            Description = CodedDescription;

            // It reuses the thumbnailed document's property uid, so both classifications share one
            // thumbnail metaproperty.
            DefineMetaProperties(new List<Guid>() { ThumbnailedDocumentClassification.THUMBNAIL_PROPERTY_UID });
        }

        /// <summary>
        /// Gets the System.Filedocument classification object instance, which this classification is derived from.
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
