using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.SyncHandler.Enum;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// Task that creates the given new content on the service below its owner.
    /// </summary>
    public class CreateTask : TaskInfo
    {
        public CreateTask(TaskStatusHandler callback = null)
            : base(Guid.NewGuid(), TaskType.CreateTask, callback)
        {
        }

        public Guid OwnerID { get; set; }

        public IContent Data { get; set; }
    }
}
