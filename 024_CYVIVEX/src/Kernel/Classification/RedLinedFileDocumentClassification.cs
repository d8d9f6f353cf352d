/*
 * A file-document classification that differs from its base only in the GUID returned by
 * ClassificationUID; its properties and accessors are inherited unchanged.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    internal class RedLinedFileDocumentClassification : FileDocumentClassification, IRedLinedFileDocumentClassification
    {
        public static Guid GUID = new Guid("96402695-D892-4DE7-9E13-62E29976925E");

        #region IRedLinedFileDocumentClassification Members

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        #endregion
    }
}
