/*
 * Base of the task classes here. Id, type and an optional status callback are set once in the
 * constructor. Their setters are protected, so only derived classes can change them later.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.SyncHandler.Enum;

namespace CYVIVEX.WinX.Library.Classes
{
    public class TaskInfo
    {
        public TaskInfo(Guid taskId, TaskType taskType, TaskStatusHandler callback = null)
        {
            Id = taskId;
            Type = taskType;
            Callback = callback;
        }

        public Guid Id { get; protected set; }

        public TaskType Type { get; protected set; }

        public TaskStatusHandler Callback { get; protected set; }
    }
}
