/*
 * Defines red-lined file documents as a file document classification that adds no properties and
 * differs only by its fixed GUID.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    internal class RedLinedFileDocumentClassification : FileDocumentClassification, IRedLinedFileDocumentClassification
    {
        public static Guid GUID = new Guid("96402695-D892-4DE7-9E13-62E29976925E");
        public override Guid ClassificationUID { get { return GUID; } }

        public RedLinedFileDocumentClassification(string sessionId): base(sessionId)
        {

        }
    }
}
