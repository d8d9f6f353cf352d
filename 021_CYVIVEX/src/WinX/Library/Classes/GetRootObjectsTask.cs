/*
 * Root-object request task with a new random Id and the GetRootObjectTask type; KnownContent is
 * null until assigned.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.SyncHandler.Enum;

namespace CYVIVEX.WinX.Library.Classes
{
    public class GetRootObjectsTask : TaskInfo
    {
        public GetRootObjectsTask(TaskStatusHandler callback = null)
            : base(Guid.NewGuid(), TaskType.GetRootObjectTask, callback)
        {
        }

        public IServiceContentLevelDelta KnownContent { get; set; }
    }
}
