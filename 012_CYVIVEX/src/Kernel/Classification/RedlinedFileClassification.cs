/*
 * Defines the redlined file classification: a fixed GUID, a coded name, namespace and description,
 * no meta properties of its own, and the file document classification as its parent.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class RedlinedFileClassification : SystemClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("96402695-D892-4DE7-9E13-62E29976925E");

        public RedlinedFileClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_REDLINEDFILE";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "Redlined file classification object";
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Looked up in the data factory on each read; the setter throws
                // NotSupportedException because the parent is fixed.
                return Environment.CYVIVEXDataFactory().MetaClass(FileDocumentClassification.GUID);
            }
            set { throw new NotSupportedException(); }
        }
    }
}
