/*
 * Upload result giving the document UID, the service response and a commit snapshot string.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class SyncHandlerUploadDocumentResult : SyncHandlerResult
    {
        public Guid DocumentID { get; set; }

        public IResponseContent Result { get; set; }

        public string CommitSnapshot { get; set; }
    }
}
