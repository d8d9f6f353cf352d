using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Class for Text Document Classification
    /// </summary>
    public class TextDocumentClassification : SystemClassification
    {
        /// <summary>
        /// Gets Text Document Classification
        /// </summary>
        public static Guid GUID = new Guid("03192CE1-8D97-4FBD-9DBE-E63A66422C84");

        /// <summary>
        /// The text of a document is stored in this property.
        /// </summary>
        public static string TEXTCONTENT_PROPERTY_NAME = "TEXTCONTENT";
        public static readonly Guid TEXTCONTENT_PROPERTY_UID = Guid.Parse("d5a3bbf7-9893-481d-8a92-92bfe247e44e");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public TextDocumentClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_TEXTDOCUMENT";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "Text document classification object";
            // The visible description is copied from the coded description.
            Description = CodedDescription;

            DefineMetaProperties(new List<Guid>() { TEXTCONTENT_PROPERTY_UID });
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
