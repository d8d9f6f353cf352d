/*
 * Update request with a new random Id and the UpdateTask type; Data holds a list of contents and
 * stays null until assigned.
 */
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.SyncHandler.Enum;

namespace CYVIVEX.WinX.Library.Classes
{
    public class UpdateTask : TaskInfo
    {
        public UpdateTask(TaskStatusHandler callback = null)
            : base(System.Guid.NewGuid(), TaskType.UpdateTask, callback)
        {
        }

        public IList<IContent> Data { get; set; }
    }
}
