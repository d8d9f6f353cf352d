/*
 * Download result carrying the document UID, the show flag and the raw data bytes.
 */
using System;

namespace CYVIVEX.WinX.Library.Classes
{
    public class SyncHandlerDownloadDocumentResult : SyncHandlerResult
    {
        public Guid DocumentID { get; set; }

        public bool ShowDocument { get; set; }

        public byte[] Data { get; set; }
    }
}
