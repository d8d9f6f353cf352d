/*
 * A file-document classification that adds nothing beyond its own fixed GUID, returned through
 * ClassificationUID.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    class PopUpFileDocumentClassification : FileDocumentClassification, IPopUpFIleDocumentClassification
    {
        public static Guid GUID = new Guid("d24b9e57-b94a-49b8-97a7-027efe445042");

        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }
    }
}
