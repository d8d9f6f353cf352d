/*
 * Defines the file details classification under a fixed GUID with four meta properties: file name,
 * path, content type and created. Each property is exposed as a name constant plus a UID constant.
 * The file document classification is reported as its parent. The constructor registers the four
 * UIDs through DefineMetaProperties.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Class for Filedetails classification
    /// </summary>
    public class FileDetailsClassification : SystemClassification
    {
        /// <summary>
        /// Gets Filedetails classification
        /// </summary>
        public static Guid GUID = new Guid("F33EAF2C-B35A-4B51-9B96-B2D9EC4F362C");

        /// <summary>
        /// The name constants are not used in this class; only the UIDs are registered in the
        /// constructor.
        /// </summary>
        public static string FILE_NAME_PROP_NAME = "FILE_NAME";
        public static readonly Guid FILE_NAME_PROP_UID = Guid.Parse("9d8a5690-b63b-4ec8-b020-0a5c9761a126");

        public static string PATH_PROP_NAME = "PATH";
        public static readonly Guid PATH_PROP_UID = Guid.Parse("aa13ab46-53b1-49c1-b443-f63367099844");

        public static string CONTENT_TYPE_PROP_NAME = "CONTENT_TYPE";
        public static readonly Guid CONTENT_TYPE_PROP_UID = Guid.Parse("8224168f-9f13-4069-bbf1-17ca7822c57c");

        public static string CREATED_PROP_NAME = "CREATED";
        public static readonly Guid CREATED_PROP_UID = Guid.Parse("5d41436f-e5e4-4f5e-9456-033782a31f21");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public FileDetailsClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_FILEDETAILSCLASSIFICATION";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "File Details classification object";

            DefineMetaProperties(new List<Guid>(){ FILE_NAME_PROP_UID, PATH_PROP_UID, CONTENT_TYPE_PROP_UID, CREATED_PROP_UID });
        }

        /// <summary>
        /// Gets the System.Filedocument classification object instance, which this classification is derived from.
        /// </summary>
        public override MetaClass Inheritance
        {
            get
            {
                // No caching: each read asks the environment's data factory again for the file
                // document meta class.
                return Environment.CYVIVEXDataFactory().MetaClass(FileDocumentClassification.GUID);
            }

            // The parent is fixed in code, so setting Inheritance throws NotSupportedException.
            set { throw new NotSupportedException(); }
        }
    }
}
