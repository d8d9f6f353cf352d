using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Library;
using CYVIVEX.Library.Classes;

using CYVIVEX.Kernel.Logging;
using CYVIVEX.Kernel.Content;
using CYVIVEX.Library.Enum;
using CYVIVEX.DataService;
using System.Runtime.CompilerServices;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.SyncHandler.Classes;
using CYVIVEX.Library.LiveValues;
using CommitLogTuple = System.Tuple<string, CYVIVEX.Kernel.Logging.CommitLogArgs.CommitType, bool>;

namespace CYVIVEX.SyncHandler.Classes
{
    /// <summary>
    /// Facade over two SyncHandler queues: one for content commits, updates and documents, and one
    /// used only for live values. Update calls are skipped while a fetch of the same scope is
    /// younger than UpdateExpirySeconds.
    /// </summary>
    public class SyncManager : ISyncManager
    {
        #region Sync Mode  

        /// <summary>
        /// Offline or online sync mode
        /// </summary>
        private SyncMode m_syncMode;

        /// <summary>
        /// Event that is fired when the <see cref="SyncMode"/> has changed.
        /// </summary>
        public event SyncModeChangedHandler SyncModeChanged;

        #endregion

        #region Events

        /// <summary>
        /// <see cref="ISyncManager.ConnectionErrorThresholdExceeded"/>
        /// </summary>
        public event ConnectionErrorThresholdExceededEventHandler ConnectionErrorThresholdExceeded
        {
            // The connection and sync-state events are forwarded straight to SyncHandler, so
            // subscribing here creates the main handler if it does not exist yet.
            add { SyncHandler.ConnectionErrorThresholdExceeded += value; }
            remove { SyncHandler.ConnectionErrorThresholdExceeded -= value; }
        }

        /// <summary>
        /// <see cref="ISyncManager.ConnectionReestablished"/>
        /// </summary>
        public event ConnectionReestablishedEventHandler ConnectionReestablished
        {
            add { SyncHandler.ConnectionReestablished += value; }
            remove { SyncHandler.ConnectionReestablished -= value; }
        }

        /// <summary>
        /// <see cref="ISyncManager.ConnectionLost"/>
        /// </summary>
        public event ConnectionLostEventHandler ConnectionLost
        {
            add { SyncHandler.ConnectionLost += value; }
            remove { SyncHandler.ConnectionLost -= value; }
        }

        /// <summary>
        /// <see cref="ISyncManager.SyncStateChanged"/>
        /// </summary>
        public event SyncStatusChangedEventHandler SyncStateChanged
        {
            add { SyncHandler.SyncStateChanged += value; }
            remove { SyncHandler.SyncStateChanged -= value; }
        }

        /// <summary>
        /// <see cref="ISyncManager.DocumentDownloaded"/>
        /// </summary>
        public event DocumentDownloadedHandler DocumentDownloaded;

        /// <summary>
        /// Occurs when live values are updated.
        /// </summary>
        public event GetLiveValuesTaskCompletedEventHandler GetLiveValuesTaskCompleted;

        public event BranchDownloadedHandler BranchDownloadStarted;
        public event BranchDownloadedHandler BranchDownloaded;
        public event BranchDocumentsDownloadedHandler BranchDocumentsDownloaded;

        /// <summary>
        /// These raise the branch events on behalf of the branch download code, so subscribers of
        /// this manager get them without knowing the BranchDownloadManager.
        /// </summary>
        public void OnBranchDownloadStarted(Object sender, BranchDownloadEventArgs args)
        {
            BranchDownloadStarted?.Invoke(sender, args);
        }

        public void OnBranchDownloaded(Object sender, BranchDownloadEventArgs args)
        {
            BranchDownloaded?.Invoke(sender, args);
        }

        public void OnBranchDocumentsDownloaded(Object sender, BranchDocumentsDownloadEventArgs args)
        {
            BranchDocumentsDownloaded?.Invoke(sender, args);
        }

        #endregion

        #region Commit          

        #region Task Management       

        /// <summary>
        /// Returns the number of tasks in the internal queue.
        /// </summary>
        public int TaskCount
        {
            // The null check never fires through the property, because the getter creates the
            // handler lazily; a subclass override of SyncHandler could return null, though.
            get { return SyncHandler == null ? 0 : SyncHandler.TaskCount; }
        }

        #endregion

        #endregion

        #region Update

        /// <summary>
        /// Reserved keys for the timestamp maps and as start points for ExecuteLocalUpdate. They
        /// stand for the meta definitions, the root list and the infrastructure list, not for real
        /// content objects.
        /// </summary>
        public static readonly Guid MetaDefGuid = new Guid("00000000-0000-0000-0000-000000000000");
        public static readonly Guid RootGuid = new Guid("11111111-1111-1111-1111-111111111111");
        public static readonly Guid InfrasGuid = new Guid("22222222-2222-2222-2222-222222222222");

        #endregion        

        #region ISyncManager

        #region Construtor

        public SyncManager(string sessionId)
        {
            SessionId = sessionId;
        }

        #endregion

        #region Update

        /// <summary>
        /// Last time each content was refreshed with parentDepth 1 (ParentUpdateTimestamps) or
        /// childDepth 1 (ChildUpdateTimestamps), both kept in local time. RootGuid and InfrasGuid
        /// are also keys in the child map.
        /// </summary>
        private IDictionary<Guid, DateTime> ParentUpdateTimestamps { get; set; }

        private IDictionary<Guid, DateTime> ChildUpdateTimestamps { get; set; }

        private DateTime MetaDefUpdateTimestamp { get; set; }

        /// <summary>
        /// Shared expiry for all of the timestamp maps. For example, with 60 a hierarchy fetched at
        /// 10:00:00 is fetched again only after 10:01:00, unless ignoreExpiry is set.
        /// </summary>
        private int UpdateExpirySeconds { get; set; }

        #endregion

        #endregion

        #region Session

        public string SessionId { get; private set; }

        #endregion

        #region Sync Mode
        /// <summary>
        /// Returns an indication if we are allowed to try An update.
        /// </summary>
        private bool AccessOnlineSource
        {
            // Reading from the service is allowed in both Online and OfflineToOnline modes.
            // Committing (see CommitAllowed) needs full Online mode, so a forced commit in
            // OfflineToOnline still gets through.
            get { return SyncMode != SyncMode.Offline && !DataProvider.Initializing; }
        }

        /// <summary>
        /// Returns an indication if we are allowed to Commit some object.
        /// </summary>
        private bool CommitAllowed
        {
            get { return SyncMode == SyncMode.Online && !DataProvider.Initializing; }
        }

        /// <summary>
        /// <see cref="ISyncManager.SyncMode"/>
        /// </summary>
        public SyncMode SyncMode
        {
            get { return m_syncMode; }
            // The setter does not await SetSyncMode, so the switch work (commit, updates) runs in
            // the background. Any exception from it is never seen by the caller.
            set
            {
                if (value != m_syncMode)
                {
                    SetSyncMode(value);
                }
            }
        }

        /// <summary>
        /// Sets the current <see cref="SyncMode"/>.
        /// </summary>
        /// <param name="value">The new value.</param>
        public async Task SetSyncMode(SyncMode value)
        {
            // Raises SyncModeChanged only on a real change, but always runs the switch work.
            // Calling it again with the same mode therefore commits and refreshes again.
            if (value != m_syncMode)
            {
                m_syncMode = value;
                SyncModeChanged?.Invoke(this, value);
            }
            await OnSyncModeSwitched(value);
        }

        #endregion

        #region Offline

        /// <summary>
        /// Manager to handle downloading branches.
        /// </summary>
        protected virtual BranchDownloadManager BranchDownloadManager
        {
            get
            {
                if (m_branchDownloadManager == null)
                {
                    // Created on first use, so the session id must already be set; the constructor
                    // sets it.
                    m_branchDownloadManager = new BranchDownloadManager(SessionId);
                }

                return m_branchDownloadManager;
            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// <see cref="ISyncManager.DataProvider"/>
        /// </summary>
        public virtual IDataProvider DataProvider { get { return Kernel.Kernel.GetDataProvider(SessionId); } }

        #endregion

        #region SyncHandler

        /// <summary>
        /// The sync handler.
        /// </summary>
        private SyncHandler m_syncHandler;

        /// <summary>
        /// The sync handler.
        /// </summary>
        private SyncHandler m_liveValueSyncHandler;

        /// <summary>
        /// Gets the <see cref="SyncHandler"/>.
        /// </summary>
        public virtual SyncHandler SyncHandler
        {
            get
            {
                // lazy initialization of the sync handler to break cyclic references which otherwise require a manual reference establishment
                if (m_syncHandler == null)
                {
                    // The last argument differs between the two handlers: true here, false for the
                    // live value handler. This matches the suspendOnOffline flags passed in
                    // Initialize.
                    m_syncHandler = new SyncHandler(this, null, null, null, true);
                }

                return m_syncHandler;
            }
        }

        /// <summary>
        /// Gets the <see cref="SyncHandler"/> that is used to queue live value requests.
        /// </summary>
        public virtual SyncHandler LiveValueSyncHandler
        {
            get { return m_liveValueSyncHandler ?? (m_liveValueSyncHandler = new SyncHandler(this, null, null, null, false)); }
        }

        #endregion

        #region AuthService

        /// <summary>
        /// The authorization service.
        /// </summary>
        private IAuthenticationServiceSyncHandler m_authService;

        /// <summary>
        /// Gets the authorization service.
        /// </summary>
        public IAuthenticationServiceSyncHandler AuthService { get { return m_authService ?? (m_authService = new AuthenticationServiceSyncHandler()); } }

        #endregion

        #region Initialization

        /// <summary>
        /// <see cref="ISyncManager.Initialize( ISyncHandlerSettings, IDataFactory, bool )"/>
        /// </summary>
        public void Initialize(ISyncHandlerSettings settings, IDataFactory factory, bool suspendOnOffline = true)
        {
            // The auth service is set up first because both sync handlers receive it in their
            // Initialize calls below.
            AuthService.Initialize(new Library.Classes.AuthenticationServiceSettings
            {
                AuthServerName = settings.AuthServer,
                CYVIVEXAuthContentService = settings.AuthService,
                AuthPortNumber = settings.AuthPort,
                AuthProtocol = settings.AuthProtocol,
                AuthServiceConfig = settings.AuthServiceConfig
            });

            SyncHandler.Initialize(this, settings, factory, AuthService, suspendOnOffline);
            LiveValueSyncHandler.Initialize(this, settings, factory, AuthService, false);

            // Task execution starts before the timestamps are reset, but nothing is queued at this
            // point in the shown code, so the order only matters if a handler queues work from
            // inside Initialize.
            StartTaskExecution();

            // Starts with empty maps so every content counts as outdated. The same maps also have
            // to exist before IsSyncOutdated and UpdateSyncTimestamp index them.
            ResetUpdateTimestamps();
            var profile = Kernel.Kernel.ApplicationSettings?.CurrentProfile;
            if (profile?.ContentSettings is var cs && cs != null)
            {
                UpdateExpirySeconds = cs.UpdateExpirySeconds;
                // Subscribes so that later changes to the profile's expiry take effect without
                // re-initializing. Deinitialize unsubscribes from the same profile's settings
                // object.
                cs.SettingsChanged += ContentSettings_SettingsChanged;
            }
            else
            {
                // Without a profile, expiry falls back to 60 seconds.
                UpdateExpirySeconds = DefaultUpdateExpirySeconds;
            }
        }

        /// <summary>
        /// <see cref="ISyncManager.Deinitialize()"/>
        /// </summary>
        public void Deinitialize()
        {
            // Reads the current profile again. If the profile changed since Initialize, the old
            // subscription stays attached.
            var profile = Kernel.Kernel.ApplicationSettings?.CurrentProfile;
            if (profile?.ContentSettings is var cs && cs != null)
            {
                cs.SettingsChanged -= ContentSettings_SettingsChanged;
            }
            ResetUpdateTimestamps();
            StopTaskExecution();
            SyncHandler?.Deinitialize();
            LiveValueSyncHandler?.Deinitialize();
        }

        private void ContentSettings_SettingsChanged(ISettingsBase sender, string propertyName)
        {
            // This relies on the settings property having exactly the same name as this private
            // property, UpdateExpirySeconds.
            if (propertyName == nameof(UpdateExpirySeconds))
            {
                UpdateExpirySeconds = Kernel.Kernel.ApplicationSettings.CurrentProfile.ContentSettings.UpdateExpirySeconds;
            }
        }

        #endregion

        #region Tasks

        /// <summary>
        /// <see cref="ISyncManager.StartTaskExecution"/>
        /// </summary>
        public virtual void StartTaskExecution()
        {
            SyncHandler.StartTaskExecution();
            LiveValueSyncHandler.StartTaskExecution();
        }

        /// <summary>
        /// <see cref="ISyncManager.StopTaskExecution"/>
        /// </summary>
        public virtual void StopTaskExecution()
        {
            SyncHandler.StopTaskExecution();
            LiveValueSyncHandler.StopTaskExecution();
        }

        /// <summary>
        /// <see cref="ISyncManager.ClearTaskList()"/>
        /// </summary>
        public virtual void ClearTaskList()
        {
            SyncHandler.ClearTaskList();
            LiveValueSyncHandler.ClearTaskList();
        }

        #endregion        

        #region Autentication

        /// <summary>
        /// <see cref="ISyncManager.Login(IList{CredentialInformation}, bool)"/>
        /// </summary>
        public LoginResult Login(IList<CredentialInformation> credentials, bool isTeam)
        {
            // Login always goes through the main handler. The live value handler shares the same
            // AuthService instance.
            return SyncHandler.Login(credentials, isTeam);
        }

        #endregion

        #region Commit

        /// <summary>
        /// <see cref="ISyncManager.Commit(IWinXContent,bool)"/>
        /// </summary>
        public async Task Commit(IWinXContent changedContent, bool force = false)
        {
            // A null argument does nothing. Note that passing a null list to the List<Guid>
            // overload means "commit all changed objects" instead.
            if (changedContent != null)
            {
                var changed = new List<Guid> { changedContent.UID };
                await Commit(changed, force);
            }
        }

        /// <summary>
        /// <see cref="ISyncManager.Commit(IWinXContent,bool)"/>
        /// </summary>
        public async Task Commit(IList<IWinXContent> changedContent, bool force = false)
        {
            if (changedContent != null)
            {
                var changed = new List<Guid>(changedContent.Count);
                foreach (var item in changedContent)
                {
                    changed.Add(item.UID);
                }
                await Commit(changed, force);
            }
        }

        /// <summary>
        /// <see cref="ISyncManager.Commit(IWinXContent,bool)"/>
        /// </summary>
        public virtual async Task Commit(List<Guid> changed, bool force = false)
        {
            // Continues only in Online mode, or, when force is set, in OfflineToOnline mode.
            // Offline mode and provider initialization always return early.
            if (!CommitAllowed && (!force || !AccessOnlineSource)) return;

            List<IWinXContent> changedContent;
            // get all changed local objects
            if (changed == null)
                changedContent = new List<IWinXContent>(DataProvider.GetAllChangedContentObjects());
            else
            {
                changedContent = new List<IWinXContent>(changed.Count);
                foreach (var c in changed)
                {
                    var tmp = DataProvider.GetLocalContentObject(c);
                    if (tmp != null)
                        changedContent.Add(tmp);
                }
            }
            // Objects that may not be uploaded are dropped before all three phases, so they are
            // never created, updated or have their files uploaded.
            changedContent.RemoveAll(c => !c.UploadToServiceAllowed);

            // first create all new objects
            var newObjects = from c in changedContent.OfType<IWinXContent>() where c.IsNewInstance select c;
            var toCreate = newObjects.ToList();

            // then handle updates of the rest            
            var toUpdate = (from c in changedContent where !c.IsNewInstance && c.HasUncommittedChanges() select c).Cast<IContent>().ToList();

            IWinXContent local = null;
            foreach (var c in toCreate)
            {
                // Reloaded because creating an earlier item can create this one too, through the
                // recursive parent creation in CreateChildAndGetNewId, which changes its
                // IsNewInstance flag.
                local = DataProvider.GetLocalContentObject(c.UID);
                if (local.IsNewInstance && !local.IsDeletedLocally && local.ParentUIDs != null && local.ParentUIDs.Count > 0)
                {
                    // Only the first parent is used for creation; any other parent relations of a
                    // new object are not sent here.
                    var parent = local.ParentUIDs.First();
                    await CreateChild(local.UID, parent, force);
                }
            }

            if (toUpdate.Count > 0)
            {
                ISet<CommitLogTuple> results = new HashSet<CommitLogTuple>();
                var changedIds = new List<Guid>(from c in toUpdate select c.UID);
                var rcs = await SyncHandler.Commit(changedIds);
                foreach (var rc in rcs)
                {
                    // A result is logged only when exactly one update candidate has the returned
                    // UID. Any other result is dropped from the log.
                    var serverItems = from c in toUpdate where c.UID == rc.Content.UID select c;
                    if (serverItems.Count() == 1)
                    {
                        // Success means the service reported DataServiceError.Undefined, that is,
                        // no error.
                        results.Add(GetCommitLog(serverItems.First(), CommitLogArgs.CommitType.Content, rc.ServiceError == DataServiceError.Undefined, SessionId));
                    }
                }
                LogCommitResults(results);
            }


            // Runs after creation and update, so the server object exists before its document is
            // uploaded.
            foreach (var c in changedContent)
            {
                // Objects without document info go through the same check; what the storage does
                // with them is decided in DocumentStorage.
                if (DocumentStorage.IsCreatedDocument(DataProvider.GetDocumentInfo(c)) || DocumentStorage.IsDocumentChanged(DataProvider.GetDocumentInfo(c)))
                {
                    await UploadFile(c.UID);
                }
            }
        }

        /// <summary>
        /// Returns the content and its log to the given <paramref name="content"/>. 
        /// </summary>
        /// <param name="content">The content from which to get the log.</param>
        /// <param name="type">The type of commit.</param>
        /// <param name="success">A value indicating if the commit was successful.</param>
        /// <param name="sessionId">The id of the session in question. May be <c>null</c>.</param>
        /// <returns>A tuple consisting of a human-readable description of the content, the type of commit, and success value.</returns>
        private Tuple<string, CommitLogArgs.CommitType, bool> GetCommitLog(IContent content, CommitLogArgs.CommitType type, bool success, string sessionId = null)
        {
            // File logs carry only the hierarchy text and UID. Content logs serialize the whole
            // object to JSON, which can be large.
            if (type == CommitLogArgs.CommitType.File)
            {
                return new Tuple<string, CommitLogArgs.CommitType, bool>(ContentUtils.GetHierarchyText(content as IWinXContent, sessionId) + Environment.NewLine + content.UID.ToString(),
                CommitLogArgs.CommitType.File, success);
            }
            else
            {
                return new Tuple<string, CommitLogArgs.CommitType, bool>(ContentUtils.GetHierarchyText(content as IWinXContent, sessionId) + Environment.NewLine + ContentSerializer.ContentToJson(content),
                    type, success);
            }

        }

        /// <summary>
        /// Fires the <see cref="LoggingHub.Log(object, EventArgs)"/> event for commit logs with the given <paramref name="results"/>.
        /// </summary>
        /// <param name="results">The contents which are to be logged.</param>
        private void LogCommitResults(ISet<System.Tuple<string, CYVIVEX.Kernel.Logging.CommitLogArgs.CommitType, bool>> results)
        {
            CommitLogArgs args = new CommitLogArgs()
            {
                Results = results
            };

            CYVIVEX.Kernel.Logging.LoggingHub.Log(this, args);
        }

        public Task CreateChild(Guid contentId, Guid parentId, bool force = false)
        {
            return CreateChildAndGetNewId(contentId, parentId, force);
        }

        /// <summary>
        /// Returns the id the server gave to the created object, or null when nothing was created:
        /// not allowed, object missing or not uploadable, parent missing, already committed, or the
        /// service failed.
        /// </summary>
        public async Task<Guid?> CreateChildAndGetNewId(Guid contentId, Guid parentId, bool force = false)
        {
            if (!CommitAllowed && (!force || !AccessOnlineSource)) return null;
            var content = DataProvider.GetLocalContentObject(contentId);
            if (content == null || !content.UploadToServiceAllowed) return null;

            var parent = DataProvider.GetLocalContentObject(parentId);
            if (parent == null) return null;

            // a new parent must be created first
            if (parent.IsNewInstance && parent.ParentUIDs.Count > 0)
            {
                // Recursive: a new parent is created under its own first parent first, and so on
                // up the chain. This call passes no force flag, so force does not carry up to
                // ancestors.
                var firstparent = parent.ParentUIDs.First();
                await CreateChild(parent.UID, firstparent);
            }

            // reload the content, since its state may have changed in the meantime
            content = DataProvider.GetLocalContentObject(contentId);
            if (content != null && content.IsNewInstance)
            {
                Tuple<string, CommitLogArgs.CommitType, bool> log = null;
                Guid? newId = null;
                // The server may give the object a new UID. Because of that, the parent's child
                // list swaps the local id for rc.Content.UID below.
                var rc = await SyncHandler.CreateChild(parentId, content.UID);
                if (rc.ServiceError == DataServiceError.Undefined)
                {
                    log = GetCommitLog(content, CommitLogArgs.CommitType.Content, true, SessionId);
                    // Both objects are reloaded after the await, so the relation edits below apply
                    // to the current local state.
                    content = DataProvider.GetLocalContentObject(contentId);
                    parent = DataProvider.GetLocalContentObject(parentId);
                    if (!content.ParentUIDs.Contains(parentId))
                        content.ParentUIDs.Add(parentId);
                    if (parent.ChildUIDs.Contains(contentId))
                        parent.ChildUIDs.Remove(contentId);
                    if (!parent.ChildUIDs.Contains(rc.Content.UID))
                        parent.ChildUIDs.Add(rc.Content.UID);
                    newId = rc.Content.UID;
                    // Commit completion runs before the parent is saved. The content itself is not
                    // saved here, only the parent with its updated child list.
                    content.OnCommitFinished((IWinXContent)rc.Content);
                    parent.Save(true);
                }
                else
                {
                    log = GetCommitLog(content, CommitLogArgs.CommitType.Content, false, SessionId);
                }
                LogCommitResults(new HashSet<CommitLogTuple> { log });
                return newId;
            }
            return null;
        }

        #endregion

        #region Miscellaneous         

        /// <summary>
        /// <see cref="ISyncManager.DownloadFile" />
        /// </summary>
        public virtual async Task<byte[]> DownloadFile(Guid documentId)
        {
            byte[] fileData = null;
            if (AccessOnlineSource && DocumentStorage != null)
            {
                // Downloads only when document info exists and there is no local change. A created
                // or changed local file is never overwritten by the server copy.
                if (DataProvider.GetDocumentInfo(DataProvider.GetLocalContentObject(documentId)) is var doc && doc != null && !(DocumentStorage.IsCreatedDocument(doc) || DocumentStorage.IsDocumentChanged(doc)))
                {
                    // tracked becomes true even when the server returns an empty file. In that
                    // case nothing is written but the download still counts as done.
                    var tracked = false;
                    try
                    {
                        fileData = await SyncHandler.DownloadDocument(documentId);
                        if (fileData != null && fileData.Length != 0)
                        {
                            await DataProvider.WriteFile(documentId, fileData);
                        }

                        tracked = true;
                    }
                    catch (Exception)
                    {
                        // do nothing; the failure is reported to the branch download manager
                    }

                    // The branch manager is always told the outcome, failures included, so it can
                    // count finished documents.
                    BranchDownloadManager.OnDocumentDownloaded(documentId, tracked);

                    if (tracked)
                    {
                        DocumentDownloaded?.Invoke(this, documentId);
                    }
                }
            }

            return fileData;
        }

        #endregion

        #region Update

        #region ISyncManager        

        /// <summary>
        /// <see cref="ISyncManager.Update(Guid,int,int,Action,bool)"/>
        /// </summary>
        public virtual async Task Update(Guid contentId, int childrenDepth = 1, int parentDepth = 0, Action executeAfterUpdate = null, bool ignoreExpiry = false)
        {
            if (AccessOnlineSource)
            {
                var content = DataProvider?.GetLocalContentObject(contentId);
                // New local objects are never fetched from the server, since they do not exist
                // there yet.
                if ((ignoreExpiry || IsSyncOutdated(contentId, childrenDepth, parentDepth)) &&
                    (content == null || !content.IsNewInstance))
                {
                    var result = await SyncHandler.UpdateContentHierarchy(contentId, childrenDepth, parentDepth, ignoreExpiry);
                    // A childrenDepth of -1 is treated as a branch download in the local update.
                    await ExecuteLocalUpdate(result, contentId, childrenDepth == -1);
                }

                // Runs after an update and also when the update was skipped as fresh. In offline
                // mode it does not run.
                executeAfterUpdate?.Invoke();
            }
        }

        /// <summary>
        /// <see cref="ISyncManager.ExecuteLocalUpdate(IServiceContentLevelDelta, Guid)"/>
        /// </summary>
        public async Task ExecuteLocalUpdate(IServiceContentLevelDelta result, Guid startPoint, bool branchDownload = false)
        {
            // A null result, from a skipped or failed fetch, changes nothing locally.
            if (result != null)
            {
                var toSave = new List<IWinXContent>();
                var toRemove = new List<IWinXContent>();
                var toRemoveWithEvent = new List<IWinXContent>();

                // Content runs before relations. UpdateRelations treats objects already in toSave
                // as the current version and edits their relation lists in place.
                UpdateContent(result.Contents, toSave, toRemove, toRemoveWithEvent, startPoint, branchDownload);
                UpdateRelations(result.Relations, toSave, toRemove, toRemoveWithEvent);

                if (toRemoveWithEvent.Count > 0)
                {
                    // Deletes happen before saves. A changed object is in toRemove as its old
                    // local instance and in toSave as the server instance, so deleting it after
                    // saving would remove the new version.
                    await DataProvider.DeleteLocally(toRemoveWithEvent, true);
                }
                if (toRemove.Count > 0)
                {
                    await DataProvider.DeleteLocally(toRemove, false);
                }
                if (toSave.Count > 0)
                {
                    await DataProvider.SaveLocally(toSave, true);
                }
            }
        }

        public async Task UpdateInfrastructure(bool ignoreExpiry = false)
        {
            if (AccessOnlineSource)
            {
                var result = await SyncHandler.GetInfrastructure(ignoreExpiry);
                // The infrastructure list is updated under InfrasGuid as its start point, and the
                // provider is notified even when the result was null.
                await ExecuteLocalUpdate(result, InfrasGuid);
                DataProvider.InfrastructureUpdated();
            }
        }

        /// <summary>
        /// Downloads all available root objects and informs the data provider that the root list has been updated.
        /// </summary>
        public async Task UpdateRootObjects(bool ignoreExpiry = false)
        {
            if (AccessOnlineSource)
            {
                var result = await SyncHandler.GetRootObjects(ignoreExpiry);
                await ExecuteLocalUpdate(result, RootGuid);
                DataProvider.RootListUpdated();
            }
        }
        #endregion

        #region Miscellaneous         

        /// <summary>
        /// <see cref="ISyncManager.UploadFile" />
        /// </summary>
        public async Task UploadFile(Guid documentId)
        {
            if (AccessOnlineSource)
            {
                IWinXContent local = DataProvider.GetLocalContentObject(documentId);
                // No null check here: a documentId with no local object fails at this line.
                if (local.UploadToServiceAllowed)
                {
                    string type = null;
                    var ftds = Kernel.Kernel.GetClassificationManager(SessionId).GetFileDocumentClassification();
                    // If no file type is found, type stays null and is sent as null.
                    ftds.TryGetFileType(local, out type);
                    byte[] buffer = await DataProvider.ReadFile(documentId);
                    if (buffer != null)
                    {
                        Tuple<string, CommitLogArgs.CommitType, bool> log = null;
                        IResponseContent rc = null;
                        try
                        {
                            rc = await SyncHandler.UploadDocument(documentId, type, buffer);
                        }
                        catch (Exception)
                        {
                            // Service exceptions are treated as a failed upload, so they are
                            // logged and not rethrown.
                            rc = null;
                        }

                        if (rc != null && rc.ServiceError == DataServiceError.Undefined)
                        {
                            log = GetCommitLog(local, CommitLogArgs.CommitType.File, true, SessionId);
                            // Reloaded after the upload await, so the storage and update calls
                            // work on the current local object.
                            local = DataProvider.GetLocalContentObject(documentId);

                            DocumentInfo doc = DataProvider.GetDocumentInfo(local);
                            await DocumentStorage.OnDocumentFileUploaded(doc);

                            local.OnUpdated((IWinXContent)rc.Content, documentId, false, false, true);
                        }
                        else
                        {
                            log = GetCommitLog(local, CommitLogArgs.CommitType.File, false, SessionId);
                        }

                        LogCommitResults(new HashSet<CommitLogTuple> { log });
                    }
                }
            }
        }
        #endregion

        #endregion

        #region Methods      

        #region Document Storage

        /// <summary>
        /// A reference to the one and only instance of <see cref="IDocumentStorage"/>.
        /// </summary>
        protected IDocumentStorage DocumentStorage { get { return Kernel.Kernel.GetDocumentStorage(SessionId); } }

        #endregion

        #region Update

        /// <summary>
        /// Updates the <see cref="MetaDef"/>s from the CYVIVEX web service.
        /// </summary>
        /// <param name="ignoreExpiry">A value indicating whether the server's request data update expiry time is supposed to be ignored.</param>
        /// <returns></returns>
        public async Task UpdateMetaDefinitions(bool ignoreExpiry = false)
        {
            // Only checks for Offline mode, unlike AccessOnlineSource, so this also runs while the
            // provider is still initializing.
            if (SyncMode != SyncMode.Offline)
            {
                // update meta definitions                    
                var toSave = await SyncHandler.GetMetaDefinitions(ignoreExpiry);
                // A null result, for example when not yet expired, leaves the stored definitions
                // untouched.
                if (toSave != null)
                {
                    await DataProvider.SetMetaDefinitions(toSave);
                }
            }
        }

        #endregion

        #region Sync

        /// <summary>
        /// Forces the next Update of this content to fetch again. For root or infrastructure
        /// members the whole list is also marked stale.
        /// </summary>
        public void ResetUpdateTimestamp(IWinXContent content)
        {
            if (content != null)
            {
                ParentUpdateTimestamps?.Remove(content.UID);
                ChildUpdateTimestamps?.Remove(content.UID);
                if (DataProvider.IsRootObject(content))
                {
                    ChildUpdateTimestamps?.Remove(RootGuid);
                }

                if (DataProvider.IsInfrastructureObject(content))
                {
                    ChildUpdateTimestamps?.Remove(InfrasGuid);
                }
            }
        }

        public bool IsSyncOutdated(Guid contentId, int childDepth = 1, int parentDepth = 0)
        {
            if (contentId == MetaDefGuid)
            {
                // MetaDefUpdateTimestamp starts at DateTime.MinValue, so the first check is always
                // outdated. Nothing in the shown code sets it except UpdateSyncTimestamp with
                // MetaDefGuid.
                return (DateTime.Now - MetaDefUpdateTimestamp).TotalSeconds > UpdateExpirySeconds;
            }

            var qc = DataProvider?.GetClassificationManager()?.GetQueryClassification();
            var content = DataProvider?.GetLocalContentObject(contentId);
            // Content that matches the query classification is always refetched, whatever the
            // timestamps say.
            if (qc != null && qc.FullfilledBy(content))
            {
                return true;
            }

            DateTime updateTimestamp = DateTime.MinValue;
            // The child map is checked first, so with childDepth 1 and parentDepth 1 only the
            // child timestamp counts. Any other depth, such as -1 or 2, is never cached.
            if (contentId == RootGuid || contentId == InfrasGuid || childDepth == 1)
            {
                if (ChildUpdateTimestamps.TryGetValue(contentId, out updateTimestamp))
                {
                    return (DateTime.Now - updateTimestamp).TotalSeconds > UpdateExpirySeconds;
                }

                return true;
            }
            else if (parentDepth == 1)
            {
                if (ParentUpdateTimestamps.TryGetValue(contentId, out updateTimestamp))
                {
                    return (DateTime.Now - updateTimestamp).TotalSeconds > UpdateExpirySeconds;
                }

                return true;
            }

            // in any situation other than above, the content needs to be synced
            return true;
        }

        /// <summary>
        /// Must be called with the same depths as IsSyncOutdated, otherwise the stored entry lands
        /// in the other map. MetaDefGuid with childDepth 1 also adds a child-map entry.
        /// </summary>
        public void UpdateSyncTimestamp(Guid contentId, int childDepth = 1, int parentDepth = 0)
        {
            if (contentId == MetaDefGuid)
            {
                MetaDefUpdateTimestamp = DateTime.Now;
            }

            if (contentId == RootGuid || contentId == InfrasGuid || childDepth == 1)
            {
                ChildUpdateTimestamps[contentId] = DateTime.Now;
            }
            else if (parentDepth == 1)
            {
                ParentUpdateTimestamps[contentId] = DateTime.Now;
            }
        }

        public void ResetUpdateTimestamps()
        {
            ChildUpdateTimestamps = new Dictionary<Guid, DateTime>();
            ParentUpdateTimestamps = new Dictionary<Guid, DateTime>();
            MetaDefUpdateTimestamp = DateTime.MinValue;
        }

        #endregion

        #region Livevalues
        /// <summary>
        /// <see cref="ISyncManager.UpdateLiveValues(IList{ILiveValueKey})"/>
        /// </summary>
        public async Task UpdateLiveValues(IList<ILiveValueKey> keys)
        {
            // The event is raised even if values is null or empty, so handlers must accept that.
            var values = await LiveValueSyncHandler.UpdateLiveValues(keys);
            GetLiveValuesTaskCompleted?.Invoke(this, values);
        }

        #endregion

        #region Offline

        /// <summary>
        /// Checks and updates the cached content for each root object.
        /// </summary>
        public async Task DownloadBranch(Guid? startingPoint, double? outDatedMinutes = null)
        {
            if (startingPoint.HasValue)
            {
                await BranchDownloadManager.DownloadBranch(startingPoint.Value);
            }
            else
            {
                // With no start point, each local root is checked and only outdated ones are
                // downloaded, one after another.
                ICollection<IWinXContent> gate = DataProvider.GetLocalRootObjects();
                foreach (IWinXContent item in gate)
                {
                    // A null outDatedMinutes downloads every root.
                    if (SyncOutdated(item, outDatedMinutes))
                    {
                        await DownloadBranch(item.UID);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the last download or synchronization of the given <paramref name="content"/> was outdated.
        /// </summary>
        /// <param name="content">The content in question.</param>
        /// <param name="outDatedMinutes">The number of minutes for the content to be regarded as outdated. Default is 0.</param>
        /// <returns></returns>
        private bool SyncOutdated(IWinXContent content, double? outDatedMinutes = 0)
        {
            // check if last sync date is missing
            if (content != null && outDatedMinutes != null)
            {
                // Roots never synced offline always count as outdated. For example, with 120
                // minutes a root last synced 130 minutes ago is downloaded again.
                if (content.LastOfflineSync != null)
                {
                    return DateTime.Now.Subtract((DateTime)content.LastOfflineSync).TotalMinutes > outDatedMinutes;
                }
                else
                {
                    return true;
                }

            }
            else if (outDatedMinutes == null)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region UpdateContent

        protected void AddChildRel(Dictionary<Guid, List<IServiceRelation>> map, IServiceRelation rel)
        {
            // Callers only pass relations whose Child (or Parent, below) was checked for null
            // before. Root and Infrastructure relations are assumed to always have a Child.
            var key = rel.Child.Value; // validated not null
            GetOrAdd(map, key).Add(rel);
        }

        protected void AddParentRel(Dictionary<Guid, List<IServiceRelation>> map, IServiceRelation rel)
        {
            var key = rel.Parent.Value; // validated not null
            GetOrAdd(map, key).Add(rel);
        }

        protected List<IServiceRelation> GetOrAdd(Dictionary<Guid, List<IServiceRelation>> map, Guid key)
        {
            List<IServiceRelation> value;
            if (map.ContainsKey(key))
            {
                value = map[key];
            }
            else
            {
                value = new List<IServiceRelation>();
                map.Add(key, value);
            }

            return value;
        }

        /// <summary>
        /// This method updates the moved relations according to the changes.
        /// </summary>
        /// <param name="changedRelations">A list of the changed <see cref="IServiceRelation"/> instances.</param>
        /// <param name="toSave">A list containing all to be saved <see cref="IWinXContent"/> instances.</param>
        /// <param name="toRemove">A list containing all to be removed <see cref="IWinXContent"/> instances. </param>
        /// <param name="toRemoveWithEvent">A list containing all to be removed <see cref="IWinXContent"/> instances, where all content instances fire the OnRemove method.</param>
        public void UpdateRelations(IList<IServiceRelation> changedRelations, List<IWinXContent> toSave, List<IWinXContent> toRemove, List<IWinXContent> toRemoveWithEvent)
        {
            // revert result arrangement logic: map parent/child to maps of child/parents
            Dictionary<Guid, List<IServiceRelation>> dict = new Dictionary<Guid, List<IServiceRelation>>();
            foreach (IServiceRelation rel in changedRelations)
            {
                // A relation from an object to itself is ignored, so no object becomes its own
                // parent.
                if (rel.Parent != null && rel.Child != null && rel.Parent.Value == rel.Child.Value) continue;

                if (rel.Type == ServiceRelationType.Any)
                {
                    if (rel.Parent != null && rel.Child != null)
                    {
                        // An Any relation is filed under both ends, so parent and child each get
                        // their relation lists edited.
                        AddChildRel(dict, rel);
                        AddParentRel(dict, rel);
                    }
                }
                else if (rel.Type == ServiceRelationType.Root || rel.Type == ServiceRelationType.Infrastructure)
                {
                    AddChildRel(dict, rel);
                }
            }

            // map may contain possible changes, but we do not know if the content has been changed locally, since "services" can only create/update the arrangements
            // and the relations are stored locally and send whenever a relation is stored locally --> strictly compare to local changes
            // is needed because we have to resolve the conflict, since we have a new version from the server but also local changes that we have to preserve
            // might could happen that we store the same content instance twice => the later save will overwrite the changes from the earlier save
            // in case of deletes this might lead to non-existent content in non-existent classifications!!
            var savables = toSave.ToDictionary(x => x.UID, x => x);
            var removeWithEvent = toRemoveWithEvent.ToDictionary(x => x.UID, x => x);
            var remove = toRemove.ToDictionary(x => x.UID, x => x);

            foreach (var id in dict.Keys)
            {
                IWinXContent local = null;
                // When the content phase already queued a server instance, that instance gets the
                // relation edits, not a freshly loaded local copy.
                savables.TryGetValue(id, out local);

                // check if not already updated
                if (local == null)
                {
                    local = DataProvider.GetLocalContentObject(id);
                }

                // the local content object must only be updated when it can exist locally
                if (local != null)
                {
                    var changes = dict[id];

                    // delete missing
                    bool markedForRemoval = false;
                    foreach (var change in changes)
                    {
                        if (change.Type == ServiceRelationType.Any)
                        {
                            // Decides which end of the relation this object is. As parent it edits
                            // its child list; otherwise it edits its parent list.
                            bool parent = change.Parent.HasValue && change.Parent.Value == id;
                            var idValue = parent ? change.Child.Value : change.Parent.Value;
                            var list = parent ? local.ChildUIDs : local.ParentUIDs;
                            if (change.IsDeleted)
                            {
                                if (list.Contains(idValue)) list.Remove(idValue);
                            }
                            else
                            {
                                if (!list.Contains(idValue)) list.Add(idValue);
                            }

                            if (!markedForRemoval)
                            {
                                // Only losing a parent (or a root or infrastructure entry) marks
                                // the object for removal. Losing a child never does.
                                markedForRemoval = (!parent) && change.IsDeleted;
                            }
                        }
                        else if (change.Type == ServiceRelationType.Root)
                        {
                            DataProvider.ModifyLocalRootList(change.Child.Value, !change.IsDeleted);

                            if (!markedForRemoval)
                            {
                                markedForRemoval = change.IsDeleted;
                            }
                        }
                        else if (change.Type == ServiceRelationType.Infrastructure)
                        {
                            DataProvider.ModifyLocalInfrastructureList(change.Child.Value, !change.IsDeleted);

                            if (!markedForRemoval)
                            {
                                markedForRemoval = change.IsDeleted;
                            }
                        }
                    }

                    // Removal happens only when no parents are left and the object is neither a
                    // root nor an infrastructure object; an object that still has a parent is
                    // never removed here. Note that when parents remain, markedForRemoval is cleared.
                    if (markedForRemoval)
                    {
                        markedForRemoval = local.ParentUIDs.Count == 0 && !DataProvider.IsRootObject(local) && !DataProvider.IsInfrastructureObject(local);
                    }

                    //make sure that not remove if appair one time in the save list!!
                    IWinXContent exists = null;
                    if (markedForRemoval)
                    {
                        if (!removeWithEvent.TryGetValue(local.UID, out exists) || exists == null)
                        {
                            removeWithEvent[local.UID] = local; // overwrite on purpose
                        }

                        exists = null;
                        if (remove.TryGetValue(local.UID, out exists) && exists != null)
                        {
                            // Removal wins over a plain delete and over a save, so the object is
                            // deleted once, with an event.
                            remove.Remove(local.UID);
                        }

                        exists = null;
                        if (savables.TryGetValue(local.UID, out exists) && exists != null)
                        {
                            savables.Remove(local.UID);
                        }
                    }
                    else if (!savables.TryGetValue(local.UID, out exists) || exists == null)
                    {
                        // An object that still has relations is saved even if the content phase
                        // did not change it, so its edited relation lists persist.
                        savables[local.UID] = local; // overwrite on purpose
                    }
                }
            }

            toSave.Clear();
            toSave.AddRange(savables.Values);

            toRemoveWithEvent.Clear();
            toRemoveWithEvent.AddRange(removeWithEvent.Values);

            toRemove.Clear();
            toRemove.AddRange(remove.Values);
        }

        /// <summary>
        /// This method updates the local content objects according to the changed content.
        /// </summary>
        /// <param name="changedContent">A list of the changed <see cref="IServiceContent"/> instances.</param>
        /// <param name="toSave">A list containing all to be saved <see cref="IWinXContent"/> instances.</param>
        /// <param name="toRemove">A list containing all to be removed <see cref="IWinXContent"/> instances.</param>
        /// <param name="toRemoveWithEvent">A list containing all to be removed <see cref="IWinXContent"/> instances, where all content instances fire the OnRemove method.</param>
        /// <param name="startPoint">The id of the content the update started from.</param>
        /// <param name="branchDownload">A value indicating whether the update is part of a branch download.</param>
        public void UpdateContent(IList<IServiceContent> changedContent, List<IWinXContent> toSave, List<IWinXContent> toRemove, List<IWinXContent> toRemoveWithEvent, Guid startPoint, bool branchDownload = false)
        {
            foreach (IServiceContent content in changedContent)
            {
                IWinXContent local = DataProvider.GetLocalContentObject(content.Content.UID);
                if (local != null)
                {
                    // update if version is newer or if item was deleted on server
                    if (local.Version != content.Content.Version || content.IsDeleted)
                    {
                        // Applied before the object is queued, so the old instance gets the server
                        // state and event first.
                        local.OnUpdated((IWinXContent)content.Content, startPoint, true, branchDownload, false);

                        if (content.IsDeleted)
                        {
                            toRemoveWithEvent.Add(local);
                        }
                        else
                        {
                            toSave.Add((IWinXContent)content.Content);
                            // The old local instance is removed and the server instance saved in
                            // its place. ExecuteLocalUpdate deletes first, so the saved version
                            // survives.
                            toRemove.Add(local);
                        }
                    }
                }
                else
                {
                    // Unknown server content is saved as is, even when the service marks it as
                    // deleted.
                    toSave.Add((IWinXContent)content.Content);
                }
            }
        }
        #endregion

        #region OnSyncModeChanged

        /// <summary>
        /// Processes the actual switch between online and offline mode.
        /// </summary>
        /// <param name="to">The sync mode to enter.</param>
        /// <returns></returns>
        protected async Task OnSyncModeSwitched(SyncMode to)
        {
            switch (to)
            {
                // Meta definitions come first so that committed and downloaded content can rely on
                // them. Local changes are then committed before refreshing, since the refresh
                // replaces local instances.
                case SyncMode.Online:
                    {
                        StartTaskExecution();

                        await UpdateMetaDefinitions(false);

                        // commit changed content, no force in hope that the sync state is still ok
                        await Commit((List<Guid>)null);

                        await UpdateInfrastructure(false);
                        await UpdateRootObjects(false);
                        break;
                    }
                // This intermediate mode refreshes lists but commits nothing, matching
                // CommitAllowed, which is false in this mode.
                case SyncMode.OfflineToOnline:
                    {
                        StartTaskExecution();

                        await UpdateInfrastructure(false);
                        await UpdateRootObjects(false);
                        break;
                    }
                case SyncMode.Offline:
                    {
                        StopTaskExecution();
                        // Queued work is dropped when going offline; it is not run later.
                        ClearTaskList();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        #endregion

        #endregion

        #region Attributes      

        /// <summary>
        /// The manager responsible for managing the downloading of offline branches.
        /// </summary>
        private BranchDownloadManager m_branchDownloadManager;
        /// <summary>
        /// 120 minutes.
        /// </summary>
        private readonly double BRANCHOUTDATED_MINUTES_THRESHOLD = 2 * 60;

        /// <summary>
        /// 60 seconds. Used only when no profile content settings exist at Initialize.
        /// </summary>
        public const int DefaultUpdateExpirySeconds = 1 * 60;

        #endregion
    }
}
