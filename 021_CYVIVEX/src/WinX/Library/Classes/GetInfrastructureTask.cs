/*
 * Infrastructure request task with a new random Id and a fixed type; KnownContent stays null until
 * the caller assigns it.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.SyncHandler.Enum;

namespace CYVIVEX.WinX.Library.Classes
{
    public class GetInfrastructureTask : TaskInfo
    {
        public GetInfrastructureTask(TaskStatusHandler callback = null)
            : base(Guid.NewGuid(), TaskType.GetInfrastructureTask, callback)
        {
        }

        public IServiceContentLevelDelta KnownContent { get; set; }
    }
}
