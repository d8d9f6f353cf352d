using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.LiveValues;
using CYVIVEX.SyncHandler.Classes.TaskManagement;
using CYVIVEX.SyncHandler.Classes.TaskManagement.Tasks;
using CYVIVEX.DataService;
using System.Linq;

namespace CYVIVEX.SyncHandler
{
    /// <summary>
    /// Manages the local data service which supplies a cache for server requests
    /// </summary>
    public class SyncHandler : ISyncHandlerDataProvider
    {
        #region Private Members

        /// <summary>
        /// After a connection loss, the connection must stay reachable this many seconds before the
        /// previous sync mode is restored.
        /// </summary>
        private const int STABLE_CONNECTION_TIME_SECONDS = 15;
        private const int POLLING_INTERVAL_SECONDS = 5;
        private SyncMode m_modeBeforeConnectionLoss;
        private ISyncHandlerSettings m_settings;
        private TaskExecution m_taskexecution;
        private IDataServiceSyncHandler m_dataService;
        private IAuthenticationServiceSyncHandler m_authService;
        private ConnectionPolling m_servicePolling;
        private TaskExecutionState mState;

        #endregion Private Members

        #region Properties

        public bool SuspendOnOffline { get; set; }
        public TaskExecutionState State
        {
            get { return mState; }
            private set { mState = value; }
        }
        /// <summary>
        /// This property dereferences m_taskexecution without a check, so it throws before
        /// Initialize and after Deinitialize.
        /// </summary>
        public int TaskCount { get { return m_taskexecution.RemainingTasks; } }
        protected ISyncManager SyncManager { get; private set; }

        #endregion Properties

        #region Events

        public event SyncStatusChangedEventHandler SyncStateChanged
        {
            // Subscriptions made while no TaskExecution exists are dropped, and they do not carry
            // over to the new instance that Initialize creates.
            add { if (m_taskexecution != null) { m_taskexecution.SyncStateChanged += value; } }
            remove { if (m_taskexecution != null) { m_taskexecution.SyncStateChanged -= value; } }
        }
        public event ConnectionErrorThresholdExceededEventHandler ConnectionErrorThresholdExceeded;
        public event ConnectionReestablishedEventHandler ConnectionReestablished;
        public event ConnectionLostEventHandler ConnectionLost;

        #endregion Events

        #region Constructor

        public SyncHandler()
        {
        }

        /// <summary>
        /// Initializes a new intance of the SyncHandler class with an ISyncManager, an ISyncHandlerSettings, an
        /// IDataFactory, an IAuthenticationServiceSyncHandler and a flag that indicates whether the handler suspends processing when the connection to the service drops
        /// </summary>
        public SyncHandler(ISyncManager syncMan, ISyncHandlerSettings settings, IDataFactory factory, IAuthenticationServiceSyncHandler authService, bool suspendOnOffline = true)
        {
            // If settings or factory is null, nothing is initialized and Initialize must be called
            // later before any other use.
            if (settings != null && factory != null)
            {
                Initialize(syncMan, settings, factory, authService, suspendOnOffline);
            }
        }

        #endregion Constructor

        #region Init and Deinit

        public void Initialize(ISyncManager syncMan, ISyncHandlerSettings settings, IDataFactory factory, IAuthenticationServiceSyncHandler authService, bool suspendOnOffline = true)
        {
            // Initialized again (a second connect of the data provider), the old task execution stops
            // and is detached (the sync manager starts the new one), and a running service polling
            // stops here and goes on below, on the new data service.
            if (m_taskexecution != null) { DetachTaskExecutionEvents(); m_taskexecution.StopTaskExecution(); }
            var polling = m_servicePolling != null && m_servicePolling.IsPolling ? m_servicePolling : null;
            if (polling != null) { StopServicePolling(); }
            SyncManager = syncMan;
            SuspendOnOffline = suspendOnOffline;

            State = TaskExecutionState.Undefined;
            m_settings = settings;
            // Every Initialize call builds a fresh data service, polling and task execution, so
            // earlier tasks and SyncStateChanged subscriptions are not carried over.
            m_dataService = new DataServiceSyncHandler();
            m_dataService.Initialize(new DataServiceSettings()
            {
                Context = settings.Context,
                Application = settings.Application,
                ClientInfo = settings.ClientInfo,
                ContentService = settings.ContentService,
                ContentProtocol = settings.ContentProtocol,
                AuthProtocol = settings.AuthProtocol,
                ContentServer = settings.ContentServer,
                ContentPort = settings.ContentPort,
                DataFactory = factory,
                ConnectionTimeOut = settings.ConnectionTimeOut,
                ContentServiceConfig = settings.ContentServiceConfig
            });
            m_authService = authService;
            m_servicePolling = new ConnectionPolling(m_dataService);
            m_taskexecution = new TaskExecution(m_dataService, m_authService, syncMan);
            // Events must be attached after m_taskexecution is created, or the attach is skipped.
            AttachTaskExecutionEvents();
            if (polling != null) { StartServicePolling(polling.StableConnectionTimeSeconds, polling.PollingIntervalMSeconds); }
        }

        /// <summary>
        /// Attaches events from the underlying TaskExecution instance
        /// </summary>
        private void AttachTaskExecutionEvents()
        {
            if (m_taskexecution != null)
            {
                m_taskexecution.DataServiceErrorThresholdExceeded += OnConnectionErrorThresholdExceeded;
            }
        }

        /// <summary>
        /// Detaches events from the underlying TaskExecution instance
        /// </summary>
        private void DetachTaskExecutionEvents()
        {
            if (m_taskexecution != null)
            {
                m_taskexecution.DataServiceErrorThresholdExceeded -= OnConnectionErrorThresholdExceeded;
            }
        }

        /// <summary>
        /// Deinitializes the IDataService contract - must be called when the OS terminates the application
        /// </summary>
        public void Deinitialize()
        {
            // Polling is stopped and events are detached before the references are dropped, so no
            // callback reaches a deinitialized handler.
            State = TaskExecutionState.Uninitialized;
            m_settings = null;
            m_dataService = null;
            m_authService = null;
            if (m_servicePolling != null) { m_servicePolling.StopConnectionPolling(); }
            m_servicePolling = null;
            if (m_taskexecution != null)
            {
                DetachTaskExecutionEvents();
                m_taskexecution.Deinitialize();
            }
            m_taskexecution = null;
        }

        #endregion Init and Deinit

        #region TaskExecution Control

        public LoginResult Login(IList<Service.DTO.V260.CredentialInformation> credentials, bool isTeam)
        {
            // This requires Initialize to have run first; m_authService and m_settings are
            // dereferenced directly.
            LoginResult res = m_authService.Authenticate(m_settings.ClientInfo, credentials, isTeam, m_settings.Application, m_settings.Context);
            if (res.Type == LoginResultType.Success)
            {
                // The token must be handed to the data service before execution starts, so that
                // queued tasks run authenticated.
                m_dataService.SetToken(m_authService.Token);
                // Checking State avoids restarting an engine that is already executing.
                if (State != TaskExecutionState.Executing) { StartTaskExecution(); }
            }
            else if (res.Type == LoginResultType.Offline && !this.SuspendOnOffline && State != TaskExecutionState.Executing)
            {
                StartTaskExecution();
            }
            return res;
        }

        /// <summary>
        /// Clears the task list, removing all pending tasks
        /// </summary>
        /// <returns>The previous number of tasks</returns>
        public int ClearTaskList()
        {
            int result = 0;
            if (m_taskexecution != null)
            {
                // The count is read before clearing, so the caller learns how many tasks were
                // discarded.
                result = m_taskexecution.RemainingTasks;
                m_taskexecution.ClearTaskList();
            }
            return result;
        }

        /// <summary>
        /// Starts the execution engine
        /// </summary>
        public void StartTaskExecution()
        {
            // State is set even when m_taskexecution is null, so State can report Executing with
            // no engine behind it.
            State = TaskExecutionState.Executing;
            m_taskexecution?.StartTaskExecution();
        }

        /// <summary>
        /// Stops the execution engine - current task will be completed
        /// </summary>
        public void StopTaskExecution()
        {
            State = TaskExecutionState.Stopped;
            m_taskexecution?.StopTaskExecution();
        }

        /// <summary>
        /// Starts a service polling cycle that identifies a reestablished connection
        /// </summary>
        /// <param name="stableConnectionTimeSeconds">The number of seconds that the connection must be stable to identify a successfully reestablished connection</param>
        /// <param name="pollingIntervalMSeconds">The interval between each connection test</param>
        public void StartServicePolling(int stableConnectionTimeSeconds, int pollingIntervalMSeconds)
        {
            // Each call adds another handler, so calling it twice without StopServicePolling
            // raises OnConnectionReestablished twice.
            m_servicePolling.ConnectionReestablished += this.OnConnectionReestablished;
            m_servicePolling.StartConnectionPolling(stableConnectionTimeSeconds, pollingIntervalMSeconds);
        }

        public void StopServicePolling()
        {
            m_servicePolling.ConnectionReestablished -= this.OnConnectionReestablished;
            m_servicePolling.StopConnectionPolling();
        }

        #endregion TaskExecution Control

        #region Tasks

        /// <summary>
        /// Schedules a task to get the meta definition data from server
        /// </summary>
        /// <param name="ignoreExpiry">True if data expiry duration should be ignored for this call</param>
        public Task<IList<IMetaDefinition>> GetMetaDefinitions(bool ignoreExpiry = false)
        {
            // All task methods only queue work; the returned task completes when TaskExecution
            // runs the request.
            GetMetaDefinitionsTask task = new GetMetaDefinitionsTask() { IgnoreExpiry = ignoreExpiry };
            m_taskexecution.AddTask(task);
            return task.TypedTask;
        }

        /// <summary>
        /// Schedules a task to get the root objects from server
        /// </summary>
        /// <param name="ignoreExpiry">True if data expiry duration should be ignored for this call</param>
        public Task<IServiceContentLevelDelta> GetRootObjects(bool ignoreExpiry = false)
        {
            GetRootObjectsSyncTask task = new GetRootObjectsSyncTask() { IgnoreExpiry = ignoreExpiry };
            m_taskexecution.AddTask(task);
            return task.TypedTask;
        }

        /// <summary>
        /// Schedules a task to get live value data for the given parameters
        /// </summary>
        public Task<IList<ILiveValueItem>> UpdateLiveValues(IList<ILiveValueKey> keys)
        {
            // Keys are copied into an array when queued, so later changes to the caller's list do
            // not affect the request.
            GetLiveValuesSyncTask task = new GetLiveValuesSyncTask(keys.ToArray());
            m_taskexecution.AddTask(task);
            return task.TypedTask;
        }

        /// <summary>
        /// Schedules a task to get infrastructure level data from server
        /// </summary>
        /// <param name="ignoreExpiry">True if data expiry duration should be ignored for this call</param>
        public Task<IServiceContentLevelDelta> GetInfrastructure(bool ignoreExpiry = false)
        {
            GetInfraObjectsSyncTask task = new GetInfraObjectsSyncTask() { IgnoreExpiry = ignoreExpiry };
            m_taskexecution.AddTask(task);
            return task.TypedTask;
        }

        /// <summary>
        /// Schedules a task to get content hierarchy data from server for a given starting point and depths
        /// </summary>
        /// <param name="startingPoint">The ID of object where data shall start loading from</param>
        /// <param name="childDepth">The depth of children to load</param>
        /// <param name="parentDepth">The depth of parents to load</param>
        /// <param name="ignoreExpiry">True if data expiry duration should be ignored for this call</param>
        public Task<IServiceContentLevelDelta> UpdateContentHierarchy(Guid startingPoint, int childDepth, int parentDepth, bool ignoreExpiry = false)
        {
            GetContentHierarchySyncTask task = new GetContentHierarchySyncTask(startingPoint, childDepth, parentDepth) { IgnoreExpiry = ignoreExpiry };
            m_taskexecution.AddTask(task);
            return task.TypedTask;
        }

        /// <summary>
        /// Schedules a task to commit changes for content with a given ID
        /// </summary>
        /// <param name="changedContent">The content to commit</param>
        public Task<IList<IResponseContent>> Commit(IList<Guid> changedContent)
        {
            CommitChangesSyncTask task = new CommitChangesSyncTask(changedContent);
            m_taskexecution.AddTask(task);
            return task.TypedTask;
        }

        /// <summary>
        /// Schedules a task to create a new child, appending it to a given owner
        /// </summary>
        /// <param name="ownerID">The ID of the object to own the new child element</param>
        /// <param name="newContent">The client-side ID of the new child</param>
        public Task<IResponseContent> CreateChild(Guid ownerID, Guid newContent)
        {
            // The constructor takes the new content id first and the owner second, which is the
            // reverse of this method's parameters.
            CreateChildSyncTask task = new CreateChildSyncTask(newContent, ownerID);
            m_taskexecution.AddTask(task);
            return task.TypedTask;
        }

        /// <summary>
        /// Schedules a task to download a file with a given ID
        /// </summary>
        /// <param name="documentID">The ID of the file</param>
        public Task<byte[]> DownloadDocument(Guid documentID)
        {
            DownloadFileSyncTask task = new DownloadFileSyncTask(documentID);
            m_taskexecution.AddTask(task);
            return task.TypedTask;
        }

        /// <summary>
        /// Schedules a task to upload a file to a given id
        /// </summary>
        /// <param name="documentID">The ID of the document to upload</param>
        /// <param name="fileType">The file type</param>
        /// <param name="stream">A buffered stream of the file content</param>
        public Task<IResponseContent> UploadDocument(Guid documentID, string fileType, byte[] stream)
        {
            UploadFileSyncTask task = new UploadFileSyncTask(documentID, fileType, stream);
            m_taskexecution.AddTask(task);
            return task.TypedTask;
        }

        #endregion Tasks

        #region Connection Events

        /// <summary>
        /// Triggered when the connection to the service drops
        /// </summary>
        protected virtual void OnConnectionErrorThresholdExceeded()
        {
            // When SuspendOnOffline is false, a connection loss is ignored here: the mode stays
            // unchanged and no polling starts.
            if (this.SuspendOnOffline)
            {
                // The current mode is saved before switching to Offline, so that a reconnect can
                // restore it.
                m_modeBeforeConnectionLoss = SyncManager.SyncMode;
                SyncManager.SyncMode = SyncMode.Offline;

                if (ConnectionErrorThresholdExceeded != null)
                    ConnectionErrorThresholdExceeded();
                OnConnectionLost();
                // Polling starts last, after the mode switch and the notifications, so a quick
                // reconnect cannot restore the mode before it was saved.
                StartServicePolling(STABLE_CONNECTION_TIME_SECONDS, POLLING_INTERVAL_SECONDS * 1000);
            }
        }

        protected virtual void OnConnectionReestablished()
        {
            // This restores the mode saved at the last connection loss; polling remains subscribed
            // until StopServicePolling is called.
            SyncManager.SyncMode = m_modeBeforeConnectionLoss;
            if (ConnectionReestablished != null)
                ConnectionReestablished();
        }

        protected virtual void OnConnectionLost()
        {
            if (ConnectionLost != null)
                ConnectionLost();
        }

        #endregion Connection Events
    }
}
