using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Class for 3DModelArchive Classification
    /// </summary>
    public class Archive3DModelClassification : SystemClassification
    {
        /// <summary>
        /// Gets 3DModel archive classification
        /// </summary>
        public static Guid GUID = new Guid("2E7A7F5F-24EC-429C-9422-A71493F4380B");

        /// <summary>
        /// The file name of the model inside the archive is stored under this name and uid.
        /// </summary>
        public const string MODEL_FILENAME_PROPERTY_NAME = "MODEL_FILENAME";
        public static readonly Guid MODEL_FILENAME_PROPERTY_UID = Guid.Parse("de053f16-3783-42ad-8d6c-0e06b7e123af");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public Archive3DModelClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_3D_MODEL";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "3D Modell classification object";

            DefineMetaProperties(new List<Guid>() { MODEL_FILENAME_PROPERTY_UID });
        }

        /// <summary>
        /// Gets the System.ArchiveClassification object instance, which this classification is derived from.
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // A 3D model archive is a kind of archive, so it inherits its parent chain from
                // the archive classification.
                return Environment.CYVIVEXDataFactory().MetaClass(ArchiveClassification.GUID);
            }

            set { throw new NotSupportedException(); }
        }
    }
}
