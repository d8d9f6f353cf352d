/*
 * Save request with a new random Id and the SaveDocumentTask type, carrying the document UID, a
 * file type string and the raw file bytes; nothing here validates them.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.SyncHandler.Enum;

namespace CYVIVEX.WinX.Library.Classes
{
    public class SaveDocumentTask : TaskInfo
    {
        public SaveDocumentTask(TaskStatusHandler callback = null)
            : base(Guid.NewGuid(), TaskType.SaveDocumentTask, callback)
        {
        }

        public Guid DocumentID { get; set; }

        public string FileType { get; set; }

        public byte[] FileContent { get; set; }
    }
}
