using System;
using System.Collections.Generic;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.WinX.SyncHandler.Classes.TaskManagement;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library;
using CYVIVEX.WinX.DataService;
using System.Diagnostics;

namespace CYVIVEX.WinX.SyncHandler
{
    /// <summary>
    /// SyncHandler Klasse
    /// </summary>
    public partial class SyncHandler : ISyncHandlerDataProvider, ISyncHandlerDataProviderRequest, ISyncHandlerDataProviderResponse
    {
        /// <summary>
        /// Created in Initialize and set to null in Deinitialize. Apart from SubmitTask, the public
        /// members use these fields without null checks, so they need an initialized handler.
        /// </summary>
        private ISyncHandlerSettings m_settings = null;
        private TaskStorage m_taskStorage = null;
        private TaskExecution m_taskexecution = null;
        private IDataServiceSyncHandler m_dataService = null;
        private IAuthenticationServiceSyncHandler m_authService = null;
        private ConnectionPolling m_servicePolling = null;

        /// <summary>
        /// Debug-Helper
        /// </summary>
        public string DEBUG_ID
        {
            get;
            set;
        }

        /// <summary>
        /// Wenn <code>true</code> wird das Verarbeiten der Tasks suspendiert, sofern kein Verbindung mehr zum Server verfificbar ist.
        /// Wird <code>false</code> gesetzt, wird die verarbeitung der Task fortgeführt, obwohl die Verbindung abgerissen ist.
        /// </summary>
        public bool SuspendOnOffline { get; set; }

        // use this variable to save the state of the execution
        private TaskExecutionState mState = TaskExecutionState.Idle;

        /// <summary>
        /// Gibt`s TaskExecution-relevante Status-Angaben weiter.
        /// </summary>
        public TaskExecutionState State
        {
            get { return mState; }
            private set { mState = value; }
        }

        /// <summary>
        /// Initialisierung
        /// </summary>
        /// <param name="settings">Datensynchronisierungs-spezifische Einstellungen</param>
        /// <param name="factory">Daten-Factory</param>
        /// <param name="suspendOnOffline"><code>true</code>, wenn die Verarbeitung bei fehlender Verbindung angehalten werden soll</param>
        public void Initialize(ISyncHandlerSettings settings, CYVIVEX.Abstract.Content.IDataFactory factory, bool suspendOnOffline = true)
        {
            // Initialized again after a login (the data provider's connect does so), the handler keeps the login's
            // session: its authentication service with the token, and its task execution running on the new services.
            var login = State == TaskExecutionState.Started ? m_authService : null;
            if (login != null)
            {
                DetachTaskExecutionEvents();
                m_taskexecution.StopTaskExecution();
            }
            // A running service polling stops here and goes on below, on the new data service.
            var polling = m_servicePolling != null && m_servicePolling.IsPolling ? m_servicePolling : null;
            if (polling != null) StopServicePolling();
            SuspendOnOffline = suspendOnOffline;
            // Stays Undefined until StartTaskExecution or StopTaskExecution runs. Deinitialize
            // sets Idle, so Idle marks a handler that is not initialized.
            State = TaskExecutionState.Undefined;
            m_settings = settings;
            m_taskStorage = new TaskStorage();
            // DEBUG_ID is copied at this point. The constructor calls Initialize before any caller
            // can set it, so a value set later reaches TaskStorage and TaskExecution only through
            // another Initialize call.
            m_taskStorage.DEBUG_ID = DEBUG_ID;

            m_dataService = new CYVIVEX.WinX.DataService.DataServiceSyncHandler();
            m_dataService.Initialize(new CYVIVEX.WinX.Library.Classes.DataServiceSettings()
            {
                Context = settings.Context,
                Application = settings.Application,
                Satellite = settings.Satellite,
                ContentService = settings.ContentService,
                ContentProtocol = settings.ContentProtocol,
                AuthProtocol = settings.AuthProtocol,
                ContentServer = settings.ContentServer,
                ContentPort = settings.ContentPort,
                DataFactory = factory,
                ConnectionTimeOut = settings.ConnectionTimeOut,
                ContentServiceConfig = settings.ContentServiceConfig
            });
            m_authService = login ?? new CYVIVEX.WinX.DataService.AuthenticationServiceSyncHandler();

            // Polling checks reachability through the same data service instance the tasks use,
            // including the token set at login.
            m_servicePolling = new ConnectionPolling(this.m_dataService);

            m_authService.Initialize(new CYVIVEX.WinX.Library.Classes.AuthenticationServiceSettings()
            {
                AuthServerName = settings.AuthServer,
                CYVIVEXAuthContentService = settings.AuthService,
                AuthPortNumber = settings.AuthPort,
                AuthProtocol = settings.AuthProtocol
            });

            // TaskExecution gets the same storage the Submit methods fill, so the queued tasks are
            // the ones it executes.
            m_taskexecution = new TaskExecution(m_taskStorage, m_dataService, m_authService);
            m_taskexecution.DEBUG_ID = DEBUG_ID;

            // Every handler attached here must also be removed in DetachTaskExecutionEvents, or
            // the TaskExecution keeps this handler reachable.
            AttachTaskExecutionEvents();
            if (login != null)
            {
                m_dataService.SetToken(login.Token);
                StartTaskExecution();
            }
            if (polling != null) StartServicePolling(polling.StableConnectionTimeSeconds, polling.PollingIntervalMSeconds);
        }

        private void AttachTaskExecutionEvents()
        {
            if (m_taskexecution != null)
            {
                m_taskexecution.GetRootObjectsTaskExecuted += OnGetRootObjectsTaskCompleted;
                m_taskexecution.GetInfrastructureObjectsTaskExecuted += OnGetInfrastructureTaskCompleted;
                m_taskexecution.GetContentLevelsTaskExecuted += OnContentLevelsTaskCompleted;
                m_taskexecution.UpdateTaskExecuted += OnUpdateTaskCompleted;
                m_taskexecution.CreateTaskExecuted += OnCreateTaskCompleted;
                m_taskexecution.LoadDocumentTaskExecuted += OnLoadDocumentTaskCompleted;
                m_taskexecution.SaveDocumentTaskExecuted += OnSaveDocumentTaskCompleted;
                m_taskexecution.DataServiceErrorThresholdExceeded += OnConnectionErrorThresholdExceeded;
                m_taskexecution.GetLiveValuesTaskExecuted += OnGetLiveValuesTaskCompleted;
            }
        }

        private void DetachTaskExecutionEvents()
        {
            if (m_taskexecution != null)
            {
                m_taskexecution.GetRootObjectsTaskExecuted -= OnGetRootObjectsTaskCompleted;
                m_taskexecution.GetInfrastructureObjectsTaskExecuted -= OnGetInfrastructureTaskCompleted;
                m_taskexecution.GetContentLevelsTaskExecuted -= OnContentLevelsTaskCompleted;
                m_taskexecution.UpdateTaskExecuted -= OnUpdateTaskCompleted;
                m_taskexecution.CreateTaskExecuted -= OnCreateTaskCompleted;
                m_taskexecution.LoadDocumentTaskExecuted -= OnLoadDocumentTaskCompleted;
                m_taskexecution.SaveDocumentTaskExecuted -= OnSaveDocumentTaskCompleted;
                m_taskexecution.DataServiceErrorThresholdExceeded -= OnConnectionErrorThresholdExceeded;
                m_taskexecution.GetLiveValuesTaskExecuted -= OnGetLiveValuesTaskCompleted;
            }
        }

        /// <summary>
        /// Deinitialisierung
        /// </summary>
        public void Deinitialize()
        {
            State = TaskExecutionState.Idle;
            m_settings = null;

            m_taskStorage = null;
            m_dataService = null;
            m_authService = null;
            if (m_servicePolling != null)
                m_servicePolling.StopConnectionPolling();
            m_servicePolling = null;

            if (m_taskexecution != null)
            {
                // The handlers are detached while the reference is still held. Once the field is
                // null they could no longer be removed.
                DetachTaskExecutionEvents();
                m_taskexecution.StopTaskExecution();
            }
            m_taskexecution = null;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="settings">Datensynchronisierungs-spezifische Einstellungen</param>
        /// <param name="factory">Daten-Factory</param>
        /// <param name="suspendOnOffline"><code>true</code>, wenn die Verarbeitung bei fehlender Verbindung angehalten werden soll</param>
        public SyncHandler(ISyncHandlerSettings settings, CYVIVEX.Abstract.Content.IDataFactory factory, bool suspendOnOffline = true)
        {
            Initialize(settings, factory, suspendOnOffline);
        }

        private void OnConnectionReestablished()
        {
            // Raised from inside the polling task's loop, once per polling run that reaches a
            // stable connection.
            if (ConnectionReestablished != null)
            {
                ConnectionReestablished();
            }
        }

        /// <summary>
        /// Authentifiziert den Datenlieferanten gegenüber dem Datenservice
        /// </summary>
        /// <param name="credentials">Authentifizierungsinformation</param>
        /// <param name="isTeam">Login für ein Team</param>
        /// <returns>Loginergebnis</returns>
        public LoginResult Login(IList<CredentialInformation> credentials, bool isTeam)
        {
            // Needs Initialize. After Deinitialize, m_authService and m_settings are null.
            var result = m_authService.Authenticate(m_settings.Satellite, credentials, isTeam, m_settings.Application, m_settings.Context);

            switch (result.Type)
            {
                case LoginResultType.Success:
                    // The token goes to the data service before execution starts, so the queued
                    // tasks run with it.
                    m_dataService.SetToken(m_authService.Token);
                    StartTaskExecution();
                    break;
                case LoginResultType.Offline:
                    // On an offline login with SuspendOnOffline set, the queue stays untouched
                    // until StartTaskExecution is called. Otherwise tasks start without a token
                    // from this login.
                    if (!SuspendOnOffline)
                    {
                        StartTaskExecution();
                    }
                    break;
                // Other result types start nothing. The caller decides what to do from the
                // returned result.
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// löscht alle vorhandenen Tasks, die noch nicht ausgeführt wurden.
        /// </summary>
        /// <returns>Anzahl der gelöschten Tasks</returns>
        public int ClearTaskList()
        {
            // The count is taken before clearing, so it is the number of tasks removed.
            var count = m_taskStorage.RemainingTasks;
            m_taskStorage.ClearTaskList();
            return count;
        }

        /// <summary>
        /// Abarbeitung der Tasks beginnen
        /// </summary>
        public void StartTaskExecution() { State = TaskExecutionState.Started; m_taskexecution.StartTaskExecution(); }

        /// <summary>
        /// Abarbeitung der Tasks beenden
        /// </summary>
        public void StopTaskExecution() { State = TaskExecutionState.Stopped; m_taskexecution.StopTaskExecution(); }

        /// <summary>
        /// Periodische Überprüfung der Verbindung in der Definierten Zeit aktivieren
        /// </summary>
        /// <param name="stableConnectionTimeSeconds">Definierte Zeit</param>
        /// <param name="pollingIntervalMSeconds">Verbindungsintervall</param>
        public void StartServicePolling(int stableConnectionTimeSeconds, int pollingIntervalMSeconds)
        {
            // Each call adds one more subscription and StopServicePolling removes one. Two starts
            // without a stop raise ConnectionReestablished twice per reconnect.
            m_servicePolling.ConnectionReestablished += OnConnectionReestablished;
            m_servicePolling.StartConnectionPolling(stableConnectionTimeSeconds, pollingIntervalMSeconds);
        }

        /// <summary>
        /// Periodische Überprüfung der Verbindung in der Definierten Zeit deaktivieren
        /// </summary>
        public void StopServicePolling()
        {
            m_servicePolling.ConnectionReestablished -= OnConnectionReestablished;
            m_servicePolling.StopConnectionPolling();
        }

        /// <summary>
        /// Laden der Struktur der Meta-Daten
        /// </summary>
        public IList<IMetaDefinition> GetMetaDefinitions()
        {
            return m_dataService.GetMetaDefinitions();
        }

        #region Task-Management

        /// <summary>
        /// Abzuarbeitende Task übergeben
        /// </summary>
        /// <param name="task">Task</param>
        public void SubmitTask(TaskInfo task)
        {
            // Only this method tolerates a deinitialized handler. In that case the task is dropped
            // without notice.
            if (m_taskStorage != null)
                m_taskStorage.AddTask(task);
        }

        /// <summary>
        /// GetRootObjects-Task übergeben
        /// </summary>
        /// <param name="knownContent">Bereits bekannte Inhalte</param>
        public Guid SubmitGetRootObjectsTask(IServiceContentLevelDelta knownContent)
        {
            GetRootObjectsTask task = new GetRootObjectsTask(null);
            task.KnownContent = knownContent;
            m_taskStorage.AddTask(task);
            // The returned Id lets the caller identify the queued task.
            return task.Id;
        }

        /// <summary>
        /// GetInfrastructure-Task übergeben
        /// </summary>
        /// <param name="knownContent">Bereits bekannte Inhalte</param>
        public Guid SubmitGetInfrastructureTask(IServiceContentLevelDelta knownContent)
        {
            GetInfrastructureTask task = new GetInfrastructureTask(null);
            task.KnownContent = knownContent;
            m_taskStorage.AddTask(task);
            return task.Id;
        }

        /// <summary>
        /// GetContentLevels-Task übergeben
        /// einen Ast (Sicht auf die Struktur) aus der Organisationsstruktur zurückgeben
        /// </summary>
        /// <param name="startingPoint">Ausgangsobjekt</param>
        /// <param name="childDepth">Tiefe der Kind-Ebenen</param>
        /// <param name="parentDepth">Tiefe der Eltern-Ebenen</param>
        /// <param name="knownContent">Bereits bekannte Inhalte</param>
        /// <param name="isBranchDownload">Download eines ganzen Astes</param>
        public Guid SubmitGetContentLevelsTask(Guid startingPoint, int childDepth, int parentDepth, IServiceContentLevelDelta knownContent, bool isBranchDownload)
        {
            GetContentLevelsTask task = new GetContentLevelsTask(null);
            task.StartingPoint = startingPoint;
            task.ChildDepth = childDepth;
            task.ParentDepth = parentDepth;
            task.KnownContent = knownContent;
            task.IsBranchDownload = isBranchDownload;
            m_taskStorage.AddTask(task);
            return task.Id;
        }

        /// <summary>
        /// GetUpdate-Task übergeben
        /// </summary>
        /// <param name="updatedContent">Geänderte Inhalte</param>
        public Guid SubmitUpdateTask(IList<IContent> updatedContent)
        {
            UpdateTask task = new UpdateTask(null);
            task.Data = updatedContent;
            m_taskStorage.AddTask(task);
            return task.Id;
        }

        /// <summary>
        /// GetCreate-Task übergeben
        /// </summary>
        /// <param name="ownerID">Besitzer des neuen Inhalts</param>
        /// <param name="newContent">Neuer Inhalt</param>
        public Guid SubmitCreateTask(Guid ownerID, IContent newContent)
        {
            CreateTask task = new CreateTask(null);
            task.OwnerID = ownerID;
            task.Data = newContent;
            m_taskStorage.AddTask(task);
            return task.Id;
        }

        /// <summary>
        /// GetLoadDocument-Task übergeben
        /// </summary>
        /// <param name="documentID">Dokument</param>
        /// <param name="showDocument">Dokument nach dem Laden anzeigen</param>
        public Guid SubmitLoadDocumentTask(Guid documentID, bool showDocument)
        {
            LoadDocumentTask task = new LoadDocumentTask(null);
            task.DocumentID = documentID;
            task.ShowDocument = showDocument;
            m_taskStorage.AddTask(task);
            return task.Id;           
        }

        /// <summary>
        /// GetSaveDocument-Task übergeben
        /// </summary>
        /// <param name="documentID">Dokument</param>
        /// <param name="fileType">Dateityp</param>
        /// <param name="stream">Dateiinhalt</param>
        public Guid SubmitSaveDocumentTask(Guid documentID, string fileType, byte[] stream)
        {
            SaveDocumentTask task = new SaveDocumentTask(null);
            task.DocumentID = documentID;
            task.FileType = fileType;
            task.FileContent = stream;
            m_taskStorage.AddTask(task);
            return task.Id;  
        }

        /// <summary>
        /// Event, das signalisiert, daß "GetRootObjects" erledigt wurde.
        /// </summary>
        public event GetRootObjectsTaskCompletedEventHandler GetRootObjectsTaskCompleted;

        /// <summary>
        /// Event, das signalisiert, daß "GetInfrastructure" erledigt wurde.
        /// </summary>
        public event GetInfrastructureObjectsTaskCompletedEventHandler GetInfrastructureObjectsTaskCompleted;

        /// <summary>
        /// Event, das signalisiert, daß "GetContentLevels" erledigt wurde.
        /// </summary>
        public event GetContentLevelsTaskCompletedEventHandler GetContentLevelsTaskCompleted;

        /// <summary>
        /// Event, das signalisiert, daß "Update" erledigt wurde.
        /// </summary>
        public event UpdateTaskCompletedEventHandler UpdateTaskCompleted;

        /// <summary>
        /// Event, das signalisiert, daß "Create" erledigt wurde.
        /// </summary>
        public event CreateTaskCompletedEventHandler CreateTaskCompleted;

        /// <summary>
        /// Event, das signalisiert, daß "Load Document" erledigt wurde.
        /// </summary>
        public event LoadDocumentTaskCompletedEventHandler LoadDocumentTaskCompleted;

        /// <summary>
        /// Event, das signalisiert, daß "Save Document" erledigt wurde.
        /// </summary>
        public event SaveDocumentTaskCompletedEventHandler SaveDocumentTaskCompleted;

        /// <summary>
        /// Event, das signalisiert, daß der Task "Connecion-Error-Treshhold" erreicht ist.
        /// </summary>
        public event ConnectionErrorThresholdExceededEventHandler ConnectionErrorThresholdExceeded;

        /// <summary>
        /// Event, das signalisiert, daß die Verbindung wiedehergestellt worden ist.
        /// </summary>
        public event ConnectionReestablishedEventHandler ConnectionReestablished;

        /// <summary>
        /// Event, das signalisiert, daß "GetLiveValues" erledigt wurde.
        /// </summary>
        public event GetLiveValuesTaskCompletedEventHandler GetLiveValuesTaskCompleted;
        #endregion Task-Management
        #region Event-Handler

        /// <summary>
        /// Allgemeiner Event-Handler zur Auslösung von GetRootObjectsTaskCompleted
        /// </summary>
        /// <param name="e">SyncHandlerResult</param>
        protected virtual void OnGetRootObjectsTaskCompleted(SyncHandlerResult e)
        {
            if (GetRootObjectsTaskCompleted != null)
            {
                GetRootObjectsTaskCompleted(this, e);
            }
        }

        /// <summary>
        /// Allgemeiner Event-Handler zur Auslösung von OnGetInfrastructureTaskCompleted
        /// </summary>
        /// <param name="e">SyncHandlerResult</param>
        protected virtual void OnGetInfrastructureTaskCompleted(SyncHandlerResult e)
        {
            if (GetInfrastructureObjectsTaskCompleted != null)
            {
                GetInfrastructureObjectsTaskCompleted(this, e);
            }
        }

        /// <summary>
        /// Allgemeiner Event-Handler zur Auslösung von GetContentLevelsTaskCompleted
        /// </summary>
        /// <param name="e">SyncHandlerResult</param>
        protected virtual void OnContentLevelsTaskCompleted(SyncHandlerResult e)
        {
            if (GetContentLevelsTaskCompleted != null)
            {
                GetContentLevelsTaskCompleted(this, e);
            }
        }

        /// <summary>
        /// Allgemeiner Event-Handler zur Auslösung von UpdateTaskCompleted
        /// </summary>
        /// <param name="e">SyncHandlerResult</param>
        protected virtual void OnUpdateTaskCompleted(SyncHandlerResult e)
        {
            if (UpdateTaskCompleted != null)
            {
                UpdateTaskCompleted(this, e);
            }
        }

        /// <summary>
        /// Allgemeiner Event-Handler zur Auslösung von CreateTaskCompleted
        /// </summary>
        /// <param name="e">SyncHandlerResult</param>
        protected virtual void OnCreateTaskCompleted(SyncHandlerResult e)
        {
            if (CreateTaskCompleted != null)
            {
                CreateTaskCompleted(this, e);
            }
        }

        /// <summary>
        /// Allgemeiner Event-Handler zur Auslösung von LoadDocumentTaskCompleted
        /// </summary>
        /// <param name="e">SyncHandlerResult</param>
        protected virtual void OnLoadDocumentTaskCompleted(SyncHandlerResult e)
        {
            // A result of any other type throws InvalidCastException here, before any subscriber
            // runs.
            var result = (SyncHandlerDownloadDocumentResult)e;
            if (LoadDocumentTaskCompleted != null)
            {
                LoadDocumentTaskCompleted(this, result);
                // The size is logged only when there is a subscriber and a debugger is attached.
                // Integer division rounds down, so 1536 bytes show as 1 kB and anything under 1024
                // bytes shows as 0.
                if (Debugger.IsAttached)
                {
                    Debug.WriteLine("Document Downloaded ({0} kB)", (result.Data.Length / 1024));
                }
            }
        }

        /// <summary>
        /// Allgemeiner Event-Handler zur Auslösung von SaveDocumentTaskCompleted
        /// </summary>
        /// <param name="e">SyncHandlerResult</param>
        protected virtual void OnSaveDocumentTaskCompleted(SyncHandlerResult e)
        {
            SyncHandlerUploadDocumentResult result = (SyncHandlerUploadDocumentResult)e;
            // A document without an ID takes the UID of the content the server returned. If no
            // content came back, DocumentID stays Guid.Empty. The result object is changed before
            // subscribers receive it.
            if (result.DocumentID == Guid.Empty)
            {
                if (result.Result != null && result.Result.Content != null)
                {
                    result.DocumentID = result.Result.Content.UID;
                }
            }
            if (SaveDocumentTaskCompleted != null)
            {
                SaveDocumentTaskCompleted(this, result);
            }
        }

        /// <summary>
        /// Allgemeiner Event-Handler zur Auslösung von GetLiveValuesTaskExecuted
        /// </summary>
        /// <param name="e">SyncHandlerResult</param>
        protected virtual void OnGetLiveValuesTaskCompleted(SyncHandlerResult e)
        {
            // Unlike the document handlers, a null or differently typed result is skipped without
            // raising the event.
            if (e != null && e is SyncHandlerGetLiveValuesResult)
            {
                var result = (SyncHandlerGetLiveValuesResult)e;
                if (GetLiveValuesTaskCompleted != null)
                {
                    GetLiveValuesTaskCompleted(this, result);
                }
            }
        }

        /// <summary>
        /// Allgemeiner Event-Handler zur Auslösung von ConnectionErrorThresholdExceeded
        /// </summary>
        protected virtual void OnConnectionErrorThresholdExceeded()
        {
            // Without SuspendOnOffline the threshold is ignored: execution continues and no event
            // is raised.
            if (SuspendOnOffline)
            {
                // Execution is stopped before subscribers are notified, so they already see State
                // Stopped.
                StopTaskExecution();
                if (ConnectionErrorThresholdExceeded != null)
                {
                    ConnectionErrorThresholdExceeded();
                }
            }
        }

        #endregion Event-Handler
    }
}
