using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Joins the request side and the event side of the sync client; State tells whether tasks run.
    /// </summary>
    public interface ISyncHandlerDataProvider : ISyncHandlerDataProviderRequest, ISyncHandlerDataProviderResponse
    {
        TaskExecutionState State { get; }
    }

    /// <summary>
    /// Each submitted task type reports completion through its own event.
    /// </summary>
    public interface ISyncHandlerDataProviderResponse
    {
        event GetRootObjectsTaskCompletedEventHandler GetRootObjectsTaskCompleted;
        event GetInfrastructureObjectsTaskCompletedEventHandler GetInfrastructureObjectsTaskCompleted;
        event GetContentLevelsTaskCompletedEventHandler GetContentLevelsTaskCompleted;
        event UpdateTaskCompletedEventHandler UpdateTaskCompleted;
        event CreateTaskCompletedEventHandler CreateTaskCompleted;
        event LoadDocumentTaskCompletedEventHandler LoadDocumentTaskCompleted;
        event SaveDocumentTaskCompletedEventHandler SaveDocumentTaskCompleted;
        /// <summary>
        /// Raised once connection errors pass a limit; ConnectionReestablished is raised when the
        /// link returns.
        /// </summary>
        event ConnectionErrorThresholdExceededEventHandler ConnectionErrorThresholdExceeded;
        event ConnectionReestablishedEventHandler ConnectionReestablished;
        event GetLiveValuesTaskCompletedEventHandler GetLiveValuesTaskCompleted;

    }

    public interface ISyncHandlerDataProviderRequest
    {
        /// <summary>
        /// Initializes the client with the given settings.
        /// </summary>
        /// <param name="settings">The settings to initialize the sync handler provider with.</param>
        /// <param name="factory">A data factory object to deserialize any Content based object with.</param>
        /// <param name="supendOnOffline">Indicating whether to suspend task processing when we are not connected anymore.</param>
        void Initialize(ISyncHandlerSettings settings, IDataFactory factory, bool supendOnOffline = true);

        /// <summary>
        /// Deinitializes the sync handler client.
        /// </summary>
        void Deinitialize();
        /// <summary>
        /// Executes the login process with the given user credentials.
        /// </summary>
        /// <param name="userCredentials">The credentials to login with.</param>
        /// <param name="isTeam">Indicating whether to login as team user.</param>
        /// <returns>Returns the LoginResult.</returns>
        Enum.LoginResult Login(IList< Service.DTO.V260.CredentialInformation> userCredentials, bool isTeam);
        /// <summary>
        /// Returns the number of tasks removed.
        /// </summary>
        int ClearTaskList();
        void StartTaskExecution();
        void StopTaskExecution();
        /// <summary>
        /// stableConnectionTimeSeconds is in seconds and pollingIntervalMSeconds in milliseconds;
        /// mixing the two units changes the timing.
        /// </summary>
        void StartServicePolling(int stableConnectionTimeSeconds, int pollingIntervalMSeconds);
        void StopServicePolling();
        IList<IMetaDefinition> GetMetaDefinitions();

        /// <summary>
        /// Loads the given objects from the service at once, outside the task queue (the data
        /// provider (020) loads the children of a level it does not hold yet this way).
        /// </summary>
        System.Threading.Tasks.Task<CYVIVEX.WinX.Library.Classes.SyncHandlerLoadChildrenResult> LoadOnDemandChildrenAsync(IEnumerable<Guid> childUIDs);

        /// <summary>
        /// Queues a task for the task executor.
        /// </summary>
        void SubmitTask(Classes.TaskInfo task);
    }
}
