using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Service reply: resulting content and an error code.
    /// </summary>
    public interface IResponseContent
    {
        IContent Content { get; set; }
        CYVIVEX.WinX.Library.Enum.DataServiceError ServiceError { get; set; }
    }

    public enum TaskStatus
    {
        PENDING,
        STARTED,
        FINISHED,

        // Name the sync handler (023) reports a task by when its execution begins.
        Processing = STARTED,

        // Names the data provider (020) uses: a task queued, and a task done.
        ADDED = PENDING,
        COMPLETED = FINISHED
    }

    /// <summary>
    /// Initializing is -1, so ordering by value does not follow the lifecycle.
    /// </summary>
    public enum TaskExecutionState
    {
        Undefined = 0,
        Initializing = -1,
        Running = 1,
        Stopped = 2,

        // Names the sync handler (023) and the data provider (020) use: Started is the running
        // execution; Idle, a handler not (or no longer) initialized, is a state of its own.
        Started = Running,
        Idle = 3,
        IDLE = Idle
    }



    /// <summary>
    /// Reports progress of the task identified by uid.
    /// </summary>
    public delegate void TaskStatusHandler(Guid uid, TaskStatus status);

    public delegate void LoadDocumentTaskCompletedEventHandler(object sender, SyncHandlerResult e);

    public delegate void SaveDocumentTaskCompletedEventHandler(object sender, SyncHandlerResult e);

    public delegate void UpdateTaskCompletedEventHandler(object sender, SyncHandlerResult e);

    public delegate void UploadDocumentCompletedEventHandler(object sender, IDataServiceUploadDocumentResult e);

    /// <summary>
    /// nbrOfTasks is the count of queued upload tasks.
    /// </summary>
    public delegate void MassDataUploadHandler(object sender, int nbrOfTasks);
}
namespace CYVIVEX.WinX.Library.Interfaces
{
    #region DataServic

    /// <summary>
    /// TaskID matches the taskId passed to the service call.
    /// </summary>
    public interface IDataServiceDocumentResult
    {
        Guid TaskID { get; set; }
    }

    public interface IDataServiceDownloadDocumentResult : IDataServiceDocumentResult
    {
        byte[] Data { get; set; }
    }

    #endregion
}
