/*
 * Live-value request task built with a new random Id and the LiveValueTask type; Keys stays null
 * until the caller assigns the live-value keys.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.LiveValues;
using CYVIVEX.WinX.SyncHandler.Enum;

namespace CYVIVEX.WinX.Library.Classes
{
    public class GetLiveValueTask : TaskInfo
    {
        public GetLiveValueTask(TaskStatusHandler callback = null)
            : base(Guid.NewGuid(), TaskType.LiveValueTask, callback)
        {
        }

        public ILiveValueKey[] Keys { get; set; }
    }

}
