/*
 * File document classification with its own GUID. All file type handling and document info
 * building is inherited unchanged.
 */
using System;

using CYVIVEX.Abstract.Content;


namespace CYVIVEX.Kernel.Classification
{
    internal class PopUpFileDocumentClassification : FileDocumentClassification, IPopUpFIleDocumentClassification
    {
        public readonly static Guid GUID = new Guid("d24b9e57-b94a-49b8-97a7-027efe445042");

        public PopUpFileDocumentClassification(string sessionId)
            : base(sessionId)
        { }

        #region IPopUpFIleDocumentClassification Members
        /// <summary>
        /// Only the identifier differs from the parent classification.
        /// </summary>
        public override Guid ClassificationUID
        {
            get { return PopUpFileDocumentClassification.GUID; }
        }
        #endregion
    }
}
