/*
 * Document load request with a new random Id and the LoadDocumentTask type; DocumentID and
 * ShowDocument share their names with SyncHandlerDownloadDocumentResult.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.SyncHandler.Enum;

namespace CYVIVEX.WinX.Library.Classes
{
    public class LoadDocumentTask : TaskInfo
    {
        public LoadDocumentTask(TaskStatusHandler callback = null)
            : base(Guid.NewGuid(), TaskType.LoadDocumentTask, callback)
        {
        }

        public Guid DocumentID { get; set; }

        public bool ShowDocument { get; set; }
    }
}
