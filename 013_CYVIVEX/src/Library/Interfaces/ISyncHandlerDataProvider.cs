using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library;
using CYVIVEX.Library.Enum;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Joins the request calls and the connection events in one provider whose state tracks task
    /// execution.
    /// </summary>
    public interface ISyncHandlerDataProvider: ISyncHandlerDataProviderRequest, ISyncHandlerDataProviderResponse
    {
        TaskExecutionState State { get; }
    }

    public interface ISyncHandlerDataProviderRequest
    {
        /// <summary>
        /// Must run before any other request; with suspendOnOffline set, task execution is meant to
        /// pause while offline.
        /// </summary>
        void Initialize(ISyncManager syncMan, ISyncHandlerSettings settings, IDataFactory factory, IAuthenticationServiceSyncHandler authService, bool supendOnOffline = true);

        /// <summary>
        /// Cancels any tasks collected, immediately. Sets state to TaskExecutionState.Stopped.
        /// </summary>
        void Deinitialize();

        /// <summary>
        /// isTeam marks a team login with several credentials in the list.
        /// </summary>
        LoginResult Login(IList<CredentialInformation> userCredentials, bool isTeam);

        /// <summary>
        /// Tries to stop execution of queued tasks so task execution
        /// can be stopped externally. Sets state to TaskExecutionState.Stopping.
        /// </summary>
        /// <returns>The number of tasks left incomplete.</returns>
        int ClearTaskList();

        /// <summary>
        /// Launches execution of tasks enqueued after this method is called.        
        /// </summary>
        void StartTaskExecution();

        /// <summary>
        /// Stops execution of the Sync Handler's task queue after the next task has succeeded. If an error occurs
        /// the ConnectionErrorThresholdExceeded event will be fired when the number of
        /// connection-related errors exceeds a given value. Suspension will begin as a consequence of this event.       
        /// </summary>
        void StopTaskExecution();

        /// <summary>
        /// Continuously calls IsServiceAvailable until the server acknowledges that it is available.
        /// </summary>
        /// <param name="stableConnectionTimeSeconds">IsServiceAvailable is called repeatedly until the server acknowledges that it
        /// has been available for this amount of time. A value of 0 suffices to undo the suspension of
        /// task execution caused by either an explicit call to StopTaskExecution or by sync manager shutdown,
        /// without depending on how long the server has been online.</param>
        /// <param name="pollingIntervalMSeconds">The interval in milliseconds between successive calls to IsServiceAvailable</param>
        void StartServicePolling(int stableConnectionTimeSeconds, int pollingIntervalMSeconds);
        
        /// <summary>
        /// Stops the polling for update of IsServiceAvailable started by a call to StartServicePolling.
        /// </summary>

        void StopServicePolling();

        /// <summary>
        /// With ignoreExpiry set, data is fetched even if the local copy has not yet expired.
        /// </summary>
        Task<IList<IMetaDefinition>> GetMetaDefinitions(bool ignoreExpiry = false);
        Task<IServiceContentLevelDelta> GetRootObjects(bool ignoreExpiry = false);
        Task<IServiceContentLevelDelta> GetInfrastructure(bool ignoreExpiry = false);

        /// <summary>
        /// Updates the hierarchy around startingPoint, childDepth levels down and parentDepth
        /// levels up.
        /// </summary>
        Task<IServiceContentLevelDelta> UpdateContentHierarchy(Guid startingPoint, int childDepth, int parentDepth, bool ignoreExpiry = false);
        /// <summary>
        /// Returns one response per committed Uid.
        /// </summary>
        Task<IList<IResponseContent>> Commit(IList<Guid> changedContent);
        /// <summary>
        /// ownerID is the parent under which newContent is created on the server.
        /// </summary>
        Task<IResponseContent> CreateChild(Guid ownerID, Guid newContent);
        Task<byte[]> DownloadDocument(Guid documentID);
        /// <summary>
        /// fileType names the document format of the bytes sent.
        /// </summary>
        Task<IResponseContent> UploadDocument(Guid documentID, string fileType, byte[] stream);
    }

    /// <summary>
    /// Connection events the provider raises for its owner.
    /// </summary>
    public interface ISyncHandlerDataProviderResponse
    {
        /// <summary>
        /// Raised once connection errors pass the threshold; task execution is then suspended.
        /// </summary>
        event ConnectionErrorThresholdExceededEventHandler ConnectionErrorThresholdExceeded;
        event ConnectionReestablishedEventHandler ConnectionReestablished;
    }
}
