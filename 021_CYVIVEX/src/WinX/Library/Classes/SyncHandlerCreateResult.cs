/*
 * Create result that adds the old UID and content, the service response and a commit snapshot
 * string to the task Id and error.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class SyncHandlerCreateResult : SyncHandlerResult
    {
        public Guid OldID { get; set; }

        public IContent OldContent { get; set; }

        public IResponseContent Result { get; set; }

        public string CommitSnapshot { get; set; }
    }
}
