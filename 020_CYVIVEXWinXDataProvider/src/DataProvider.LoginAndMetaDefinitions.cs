/*
 * Handles the connection lifecycle, login, metadata queries and relation bookkeeping of the data
 * provider. Connecting builds sync handler settings, sets up or reuses the sync handler, creates a
 * fresh RAM cache, and may preload content from the local database before setting m_connected and
 * running FinishConnection. Most queries read only from m_ramCache and return null while
 * m_connected is false; root and infrastructure refreshes are queued through SubmitSyncTask, which
 * drops tasks while disconnected or during logout. Disconnect reverses the setup: database
 * unmount, sync handler teardown, cache disposal, then the Disconnected event. m_ramCache,
 * m_syncHandler, m_connected and m_logoutTriggered are shared by all of these paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.Enum;

using CYVIVEX.WinX.SyncHandler;
using CYVIVEX.WinX.SyncHandler.Enum;


using System.Diagnostics;

using CYVIVEX.Service.DTO.V211;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.WinX.DataProvider.Interfaces;


namespace CYVIVEX.WinX.DataProvider
{
    public partial class DataProvider : IDataProvider
    {
        #region Protected methods

        /// <summary>
        /// Collects the updated contents plus every parent of a deleted relation, which is loaded
        /// through GetContentObject and added without duplicates. It then indexes relations under
        /// both their parent and child GUID and applies the per-content overload to each collected
        /// item that appears in that index. For example, relation P→C is stored under both P and C,
        /// so the contents P and C each see it. Relations missing either end are left out of the
        /// index. Null inputs give an empty list, never null.
        /// </summary>
        protected virtual List<IWinXContent> ProcessWinXRelationsUpdate(IList<IWinXContent> updatedContents, IList<IServiceRelation> relations)
        {
            List<IWinXContent> modifiedContents = new List<IWinXContent>();
            if (updatedContents != null)
            {
                modifiedContents.AddRange(updatedContents);
            }
            if (relations != null)
            {
                foreach (IServiceRelation relation in relations)
                {
                    if (relation.IsDeleted && relation.Parent.HasValue)
                    {
                        IDataProviderResult res = GetContentObject(relation.Parent.Value, false);
                        if (res != null && res is DataProviderContentResult)
                        {
                            foreach (IWinXContent content in ((DataProviderContentResult)res).ResultList)
                            {
                                if (!modifiedContents.Contains(content))
                                {
                                    modifiedContents.Add(content);
                                }
                            }
                        }
                    }
                }

                // A relation with both ends set is added twice, once under its parent key and once
                // under its child key, so each side can find it.
                Dictionary<Guid, IList<IServiceRelation>> relationDict = new Dictionary<Guid,IList<IServiceRelation>>();
                foreach (IServiceRelation relation in relations)
                {
                    if (relation.Parent.HasValue && relation.Child.HasValue)
                    {
                        if(!relationDict.ContainsKey(relation.Parent.Value))
                            relationDict.Add(relation.Parent.Value, new List<IServiceRelation>() { relation });
                        else
                            relationDict[relation.Parent.Value].Add(relation);

                        if (!relationDict.ContainsKey(relation.Child.Value))
                            relationDict.Add(relation.Child.Value, new List<IServiceRelation>() { relation });
                        else
                            relationDict[relation.Child.Value].Add(relation);
                    }
                }

                foreach (IWinXContent modifiedContent in modifiedContents)
                {
                    if (relationDict.ContainsKey(modifiedContent.UID))
                        ProcessWinXRelationsUpdate(modifiedContent, relationDict[modifiedContent.UID]);
                }
            }
            return modifiedContents;
        }

        /// <summary>
        /// Reconciles one content's ChildUIDs and ParentUIDs against the relations indexed for its
        /// UID. FilterRelationsForUID is called once for the child direction (true) and once for
        /// the parent direction (false). GUIDs in the "ToLoad" sets are taken out of the lists, and
        /// GUIDs in the "removed" sets are put back. Each list change is mirrored through
        /// ModifyRelationData, whose last argument is true for removals and false for additions.
        /// </summary>
        protected virtual void ProcessWinXRelationsUpdate(IWinXContent updatedContent, IList<IServiceRelation> relations)
        {
            HashSet<Guid> relatedChildrenToLoad;
            HashSet<Guid> removedRelatedChildren;
            FilterRelationsForUID(
                relations,
                updatedContent.UID,
                true,
                out relatedChildrenToLoad,
                out removedRelatedChildren);

            HashSet<Guid> relatedParentsToLoad;
            HashSet<Guid> removedRelatedParents;
            FilterRelationsForUID(
                relations,
                updatedContent.UID,
                false,
                out relatedParentsToLoad,
                out removedRelatedParents);

            // Matches are gathered first and removed in a second loop, so ChildUIDs is not changed
            // while it is being enumerated.
            List<ServiceGuid> removeChildren = new List<ServiceGuid>();
            foreach (var sgChild in updatedContent.ChildUIDs)
            {
                if (relatedChildrenToLoad.Contains(sgChild.Guid))
                {
                    removeChildren.Add(new ServiceGuid(sgChild.Guid));
                }
            }

            foreach (var sgChild in removeChildren)
            {
                // Remove gets a new ServiceGuid built from the same Guid, so it only hits if
                // ServiceGuid compares by its Guid value.
                updatedContent.ChildUIDs.Remove(sgChild);
                ModifyRelationData(sgChild.Guid, updatedContent.UID, false, true);
            }
            foreach (var childGuid in removedRelatedChildren)
            {
                updatedContent.ChildUIDs.Add(new ServiceGuid(childGuid));
                ModifyRelationData(childGuid, updatedContent.UID, false, false);
            }

            // The same two-pass pattern for parents, with ModifyRelationData's third argument set
            // to true.
            List<ServiceGuid> removeFromParents = new List<ServiceGuid>();
            foreach (var sgParent in updatedContent.ParentUIDs)
            {
                if (relatedParentsToLoad.Contains(sgParent.Guid))
                {
                    removeFromParents.Add(new ServiceGuid(sgParent.Guid));
                }
            }

            foreach (var sgParent in removeFromParents)
            {
                updatedContent.ParentUIDs.Remove(sgParent);
                ModifyRelationData(sgParent.Guid, updatedContent.UID, true, true);
            }

            foreach (var parentGuid in removedRelatedParents)
            {
                updatedContent.ParentUIDs.Add(new ServiceGuid(parentGuid));
                ModifyRelationData(parentGuid, updatedContent.UID, true, false);
            }
        }

        /// <summary>
        /// Replaces oldUID with newUID in the cached relatives' relation lists. Parents of oldUID
        /// get the swap in their ChildUIDs, and children get it in their ParentUIDs. The result
        /// lists the touched parents first, then the children, and is empty when the cache has
        /// neither.
        /// </summary>
        protected virtual IList<IWinXContent> SwapChildAndParentUIDInRAMCache(Guid oldUID, Guid newUID)
        {
            List<IWinXContent> cachedObjects = new List<IWinXContent>();
            List<IWinXContent> parentObjects = m_ramCache.ContentObjects.GetParentContentObjects(oldUID);
            if (parentObjects != null)
            {
                foreach (IWinXContent winXParentContent in parentObjects)
                {
                    winXParentContent.ChildUIDs.Remove(new ServiceGuid(oldUID));
                    winXParentContent.ChildUIDs.Add(new ServiceGuid(newUID));
                }
                cachedObjects.AddRange(parentObjects);
            }

            List<Guid> grandChildrenGuids;
            List<IWinXContent> childObjects = m_ramCache.ContentObjects.GetChildContentObjects(oldUID, out grandChildrenGuids);
            if (childObjects != null)
            {
                foreach (IWinXContent winXChildContent in childObjects)
                {
                    winXChildContent.ParentUIDs.Remove(new ServiceGuid(oldUID));
                    winXChildContent.ParentUIDs.Add(new ServiceGuid(newUID));
                }
                cachedObjects.AddRange(childObjects);
            }

            return cachedObjects;
        }

        #endregion

        #region Public login methods
        
        /// <summary>
        /// Null when the kernel has no authentication manager; otherwise it is that manager's
        /// current user.
        /// </summary>
        private string LoginName
        {
            get
            {
                if (CYVIVEX.Kernel.Kernel.AuthenticationManager != null)
                    return CYVIVEX.Kernel.Kernel.AuthenticationManager.CurrentUser;
                return null;
            }
        }

        private string ProfileName { get; set; }
        private bool EventForCurrentLoginThrownOnce { get; set; }

        /// <summary>
        /// Reconnects as the current login user with the current SyncMode and no master database
        /// name.
        /// </summary>
        public virtual async Task<bool> ReConnect(string profile)
        {
            return await ConnectWithProfile(LoginName, profile, SyncMode, null);
        }

        /// <summary>
        /// Without force, nothing is queued unless ReadFromOnlineSource() is true. The known
        /// hierarchy is passed with 0 parent levels and 1 child level, as the argument order in
        /// CreateGetContentLevelTask shows.
        /// </summary>
        public virtual void TriggerInfrastructureUpdate(bool force = false)
        {
            if (ReadFromOnlineSource() || force)
            {
                GetInfrastructureTask task = new GetInfrastructureTask();
                task.KnownContent = GetKnownHierarchy(new HierarchyInfrastructure(), 0, 1);
                SubmitSyncTask(task);
            }
        }

        public virtual async Task<bool> Connect(string profile, SyncMode syncMode, string masterDatabaseName)
        {
            return await ConnectWithProfile(LoginName, profile, syncMode, masterDatabaseName);
        }

        public virtual async Task<bool> Connect(string userName, string profile, string password, SyncMode syncMode, string masterDatabaseName)
        {
            return await ConnectWithProfile(userName, profile, syncMode, masterDatabaseName);
        }

        /// <summary>
        /// Runs the mode-specific steps after a connection. Full always forces an infrastructure
        /// refresh and, only when initialized is true, also uploads pending changes with the
        /// configured submit flags. OfflineFull raises ConnectionEstablished only when initialized
        /// is false. Both synchronized modes refresh infrastructure only when online. Any other
        /// mode does nothing. EstablishConnection calls this with false, so the Full-mode upload is
        /// skipped there.
        /// </summary>
        private void FinishConnection(bool initialized)
        {
            switch (SyncMode)
            {
                case SyncMode.Full:
                    TriggerInfrastructureUpdate(force: true);

                    if (initialized)
                    {
                        SubmitChangedContentToWebService(
                            UploadChangedContentsOnSubmit,
                            CreateNewContentsOnSubmit,
                            CreateNewDocumentsOnSubmit,
                            UploadDocumentsOnSubmit);
                    }
                    break;
                case SyncMode.OfflineFull:
                    if(!initialized)
                        OnConnectionEstablished(this);
                    break;
                case SyncMode.Synchonized:
                case SyncMode.Synchronized_OLP:
                    TriggerInfrastructureUpdate();
                    break;
            }
        }
        /// <summary>
        /// Clears m_logoutTriggered and installs the settings; null settings give false and change
        /// nothing else. The first call creates the sync handler. Later calls detach its events
        /// before reinitializing it and the live-value handler, so the AttachSyncHandlerEvents call
        /// below does not subscribe twice. This does not set m_connected.
        /// </summary>
        public bool Connect(ISyncHandlerSettings settings)
        {
            m_logoutTriggered = false;
            if (settings != null)
            {
                InitializeAvailableSyncModes(settings);

                m_currentSyncHandlerSettings = settings;

                if (m_syncHandler == null)
                {
                    m_syncHandler = new SyncHandler.SyncHandler(settings, m_objectFactory);
                    (m_syncHandler as SyncHandler.SyncHandler).DEBUG_ID = "ContentData";
                }
                else
                {
                    DetachSyncHandlerEvents();
                    m_syncHandler.Initialize(settings, m_objectFactory);
                    if (m_liveValueSyncHandler != null)
                    {
                        m_liveValueSyncHandler.Initialize(settings, m_objectFactory, false);
                    }
                }
                AttachSyncHandlerEvents();
                
                // Records the settings' initial sync mode as the user-selected mode.
                m_userSelectedSyncMode = settings.InitialSyncMode;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Wraps one user name and password into a credential list and logs in with isTeam set to
        /// false.
        /// </summary>
        public virtual LoginResult TryOnlineLogin(string userName, string password)
        {
            return TryOnlineLogin(new List<CredentialInformation>()
                {
                    new CredentialInformation()
                    {
                        UserName = userName,
                        Password = password
                    }
                }, false);
        }

        /// <summary>
        /// Throws NullReferenceException until Connect(settings) has created a sync handler. Any
        /// exception from the classification reset or the login is swallowed and reported as
        /// LoginResultType.InternalError.
        /// </summary>
        public LoginResult TryOnlineLogin(IList<CredentialInformation> credentials, bool isTeam = true)
        {
            if(m_syncHandler == null)
            {
                throw new NullReferenceException("Provider not connected yet!");
            }
            
            try
            {
                // The classification manager is reset before every login attempt, whether or not
                // the login succeeds.
                GetClassificationManager().Reset();
                return m_syncHandler.Login(credentials, isTeam);
            }
            catch(Exception)
            {
            }
            return new LoginResult() { Type = LoginResultType.InternalError };
        }

        #endregion

        #region Load data from local DB in background

        /// <summary>
        /// Does nothing unless UseLocalContentDatabase is set. Otherwise it reads the stored
        /// content headers into the current RAM cache, so InitRAMCache must have run first.
        /// </summary>
        public virtual async Task RunLoadFullDataFromLocalDBAsync()
        {
            if (UseLocalContentDatabase)
            {
                //Load
                IList<IContentHeader> readList = await m_contentDatabaseService.ReadLocalContentAsync(m_ramCache);
                m_ramCache.ContentObjects.AddNewContentObjects(null, readList);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Connects in order: build settings, Connect(settings), create a new RAM cache, optionally
        /// preload the local DB, set m_connected, then FinishConnection(false). It returns false if
        /// the settings are null or Connect rejects them; in that case m_connected is left
        /// unchanged.
        /// </summary>
        private async Task<bool> EstablishConnection(string userName, string profile, SyncMode initialSyncMode, string masterDatabaseName)
        {
            ISyncHandlerSettings syncHandlerSettings = GenerateSyncHandlerSettings(userName, profile, initialSyncMode, masterDatabaseName);
            if (syncHandlerSettings == null)
                return false;

            if (!Connect(syncHandlerSettings))
            {
                return false;
            }

            InitRAMCache();

            // The local database is read only in Full mode and only when its content has not
            // expired; otherwise the cache starts empty.
            if (initialSyncMode == SyncMode.Full)
            {
                bool expired = await m_contentDatabaseService.IsLocalContentExpiredAsync();
                
                if (!expired)
                {
                    await RunLoadFullDataFromLocalDBAsync();
                    
                    //Register to events - Will be initialized in the handler sessions event!
                    m_logoutTriggered = false;

                    if (UseLocalContentDatabase)
                    {
                        // The database state handler is attached only on this path, while
                        // OnDisconnected detaches it whenever UseLocalContentDatabase is set.
                        m_contentDatabaseService.DatabaseStateChanged += new DatabaseStateChangedHandler(OnDatabaseStateChanged);
                    }
                }
            }

            // Must be set before FinishConnection, because SubmitSyncTask and
            // OnConnectionEstablished both do nothing unless Connected() is true.
            m_connected = true;
            FinishConnection(false);

            return true;
        }

        /// <summary>
        /// Returns true if changes are pending to get submitted, false if offline with no pending changes (and therefore online/offline state indetermined)  
        /// </summary>
        private async Task<bool> HasUncommittedChanges()
        {
            // Blocks until the created and changed UID lists (the changed list also holds the
            // deleted objects) are empty, polling every 500 ms; it never returns while any of them
            // stays non-empty.
            while (m_ramCache.UidLists.CreatedObjects.Count > 0 ||
                m_ramCache.UidLists.ChangedObjects.Count > 0)
            {
                await Task.Delay(500);
            }
            // Then polls every 100 ms while sync tasks are open, so both loops must drain before
            // the final check.
            while (m_ramCache.UidLists.OpenTasks.Count > 0)
            {
                await Task.Delay(100);
            }

            // After the wait loops, a UID still to commit or an open sync task still counts as
            // pending changes.
            return (m_ramCache.UidLists.CreatedObjects.Count + m_ramCache.UidLists.ChangedObjects.Count > 0 || m_ramCache.UidLists.OpenTasks.Count > 0);
        }

        #region ram cache

        /// <summary>
        /// Replaces any existing cache with a new instance and subscribes to its content-added and
        /// task-status events. DeInitRAMCache undoes both subscriptions.
        /// </summary>
        protected virtual void InitRAMCache()
        {
            m_ramCache = new Classes.RamCache.RamCache();
            m_ramCache.ContentObjects.ContentAdded += new ContentAddedHandler(OnContentObjectsAddedToRamCache);
            m_ramCache.UidLists.TaskStatusChanged += UidLists_TaskStatusChanged;
        }

        public event TaskStatusHandler TaskStatusChanged;
        /// <summary>
        /// Forwards RAM cache task status changes to this provider's TaskStatusChanged subscribers,
        /// if any.
        /// </summary>
        void UidLists_TaskStatusChanged(Guid uid, CYVIVEX.WinX.Library.Interfaces.TaskStatus status)
        {
            if (TaskStatusChanged != null)
            {
                TaskStatusChanged(uid, status);
            }
        }

        /// <summary>
        /// Clears the cache before unsubscribing and releasing it. Removing a freshly created
        /// ContentAddedHandler works because delegates compare by target and method. After this,
        /// m_ramCache is null until InitRAMCache runs again.
        /// </summary>
        protected virtual void DeInitRAMCache()
        {
            ClearRAMCache();

            m_ramCache.UidLists.TaskStatusChanged -= UidLists_TaskStatusChanged;
            m_ramCache.ContentObjects.ContentAdded -= new ContentAddedHandler(OnContentObjectsAddedToRamCache);

            m_ramCache = null;
        }

        #endregion

        #region event Connection Established

        public event ConnectionEstablishedHandler ConnectionEstablished;
        /// <summary>
        /// Raised at most once per login: the flag stays set until OnDisconnected clears it. The
        /// flag is set only when there is a subscriber, so a handler that subscribes later can
        /// still receive the event.
        /// </summary>
        protected virtual void OnConnectionEstablished(object sender)
        {
            if (this.Connected())
            { 
                if (this.ConnectionEstablished != null && !EventForCurrentLoginThrownOnce)
                {
                    EventForCurrentLoginThrownOnce = true;
                    ConnectionEstablished(sender);
                }
            }
        }

        /// <summary>
        /// On success, stamps the local database with the _254_LazyLoading version. In both
        /// outcomes it shows a toast, but only when PlatformUtils is available.
        /// </summary>
        protected void OnDatabaseUpgraded(bool success)
        {
            if (success)
                m_contentDatabaseService.SetDatabaseVersion(_254_LazyLoading);

            if(CYVIVEX.Kernel.Kernel.PlatformUtils !=null)
                CYVIVEX.Kernel.Kernel.PlatformUtils.ShowSystemToast( 
                    Resources.Database_Upgrade_Title,
                    success ? Resources.Database_Upgrade_Succeeded
                            : Resources.Database_Upgrade_Failed, 
                    null, null);
        }

        #endregion

        #region Disconnect

        public event DisconnectedHandler Disconnected;
        /// <summary>
        /// Detaches the database handler, re-arms the once-per-login ConnectionEstablished flag,
        /// deinitializes the MRO manager if present, and then raises Disconnected.
        /// </summary>
        private void OnDisconnected(object sender)
        {
            if (UseLocalContentDatabase)
            {
                m_contentDatabaseService.DatabaseStateChanged -= new DatabaseStateChangedHandler(OnDatabaseStateChanged);
            }
            EventForCurrentLoginThrownOnce = false;
            if (Kernel.Kernel.MROManager != null) Kernel.Kernel.MROManager.Deinitialize();
            if (this.Disconnected != null)
            {
                this.Disconnected(sender);
            }
        }

        /// <summary>
        /// m_logoutTriggered is set first so SubmitSyncTask rejects new tasks during teardown. When
        /// not connected, it returns false and the flag stays set until the next Connect(settings)
        /// clears it.
        /// </summary>
        public virtual bool Disconnect()
        {
            m_logoutTriggered = true;
            if (Connected())
            {
                if (UseLocalContentDatabase)
                {
                    // Waits at most DATBASE_TIMEOUT_ON_LOGOUT for the unmount; teardown continues
                    // even if the wait times out.
                    m_contentDatabaseService.UnmountDatabase().Wait(DATBASE_TIMEOUT_ON_LOGOUT);
                }
                DetachSyncHandlerEvents();
                DeinitializeSyncHandler();
                DeInitRAMCache();
                m_connected = false;
                m_logoutTriggered = false;
                OnDisconnected(this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deinitializes whichever of the content and live-value sync handlers exist; both fields
        /// keep their instances, so a later Connect(settings) reinitializes them instead of
        /// creating new ones.
        /// </summary>
        private void DeinitializeSyncHandler()
        {
            if (m_syncHandler != null)
            {
                m_syncHandler.Deinitialize();
            }
            if (m_liveValueSyncHandler != null)
            {
                m_liveValueSyncHandler.Deinitialize();
            }
        }

        protected virtual bool Connected()
        {
            return m_connected;
        }

        #endregion

        #endregion

        #region Meta Definition requests

        #region event Connection MetaDefinitions Updated

        public event MetaDefinitionsUpdatedHandler MetaDefinitionsUpdated;
        /// <summary>
        /// Wraps the status in MetaDefsUpdateArgs and raises MetaDefinitionsUpdated only when there
        /// are subscribers.
        /// </summary>
        private void OnMetaDefinitionsUpdated(object sender, MetaDefsUpdateStatus status)
        {
            if (this.MetaDefinitionsUpdated != null)
            {
                MetaDefinitionsUpdated(sender, new MetaDefsUpdateArgs() { Status = status });
            }
        }

        #endregion

        /// <summary>
        /// Returns every cached meta definition; LoadData false means no server request follows.
        /// </summary>
        public virtual IDataProviderResult GetMetaDefinitions()
        {
            if (!Connected()) return null;

            DataProviderMetaDefinitionResult result = new DataProviderMetaDefinitionResult()
            {
                ResultList = m_ramCache.MetaDefinitions.GetMetaDefinitions(),
                LoadData = false
            };
            return result;
        }

        /// <summary>
        /// Always yields a one-element array, whose element is whatever the cache returns for uid,
        /// possibly null. Callers such as GetPossibleChildMetaDefinitions check element 0 for null.
        /// </summary>
        public virtual IDataProviderResult GetMetaDefinition(Guid uid)
        {
            if (!Connected()) return null;   
            
            DataProviderMetaDefinitionResult result = new DataProviderMetaDefinitionResult()
            {
                ResultList = (new List<IMetaDefinition>() 
                    { m_ramCache.MetaDefinitions.GetMetaDefinition(uid) }).ToArray(),
                LoadData = false
            };
            return result;
        }

        public virtual IDataProviderResult GetMetaDefinitions(IClassification classification)
        {
            if (!Connected()) return null;           

            DataProviderMetaDefinitionResult result = new DataProviderMetaDefinitionResult()
            {
                ResultList = m_ramCache.MetaDefinitions.GetMetaDefinitions(classification),
                LoadData = false
            };

            return result;
        }

        /// <summary>
        /// Wraps the single classification in an array. A null argument becomes one null entry,
        /// which the array overload skips, so every resolvable child is kept.
        /// </summary>
        public virtual IDataProviderResult GetPossibleChildMetaDefinitions(IMetaDefinition metaDefinition, IClassification classificationToBeDefined)
        {
            return GetPossibleChildMetaDefinitions(metaDefinition, new IClassification[]{classificationToBeDefined});
        }
        /// <summary>
        /// Keeps each child meta definition that resolves and that every non-null classification
        /// reports as DefinedBy. For example, with classifications [A, B] and a child defined by A
        /// but not by B, the flag becomes true &amp; false, so the child is dropped. When
        /// disconnected, no child resolves and an empty list comes back, not null.
        /// </summary>
        public virtual IDataProviderResult GetPossibleChildMetaDefinitions(IMetaDefinition metaDefinition, IClassification[]   classificationsToBeDefined)
        {
            IList<IMetaDefinition> metaDefsToChooseFrom = new List<IMetaDefinition>(); 
            if (metaDefinition != null && metaDefinition.ChildMetaDefinitions != null)
            {
                foreach (Guid child in metaDefinition.ChildMetaDefinitions)
                {
                    IMetaDefinition childDef = null;
                    IDataProviderResult resultOfDefRequest = this.GetMetaDefinition(child);
                    if (resultOfDefRequest != null && 
                        resultOfDefRequest is DataProviderMetaDefinitionResult && 
                        (resultOfDefRequest as DataProviderMetaDefinitionResult).ResultList != null &&
                        (resultOfDefRequest as DataProviderMetaDefinitionResult).ResultList.Count > 0 &&
                        (resultOfDefRequest as DataProviderMetaDefinitionResult).ResultList[0] != null)
                    {
                        childDef = (resultOfDefRequest as DataProviderMetaDefinitionResult).ResultList[0];

                        bool classificationIsDefinedByChild = true;
                        if (classificationsToBeDefined != null)
                        {
                            foreach (IClassification classificationToBeDefined in classificationsToBeDefined)
                            {
                                if (classificationToBeDefined != null)
                                    classificationIsDefinedByChild &= classificationToBeDefined.DefinedBy(childDef);
                            }
                        }
                        if (classificationIsDefinedByChild)
                        {
                            metaDefsToChooseFrom.Add(childDef);
                        }
                    }
                }
            }
    
            return new DataProviderMetaDefinitionResult(){ ResultList = metaDefsToChooseFrom };
        }
        #endregion

        #region HELPER METHODS

        /// <summary>
        /// Looks up the UID in the cached root list; a null content gives false.
        /// </summary>
        public virtual bool IsRootObject(IWinXContent content)
        {
            if (content != null)
            {
                return m_ramCache.UidLists.RootObjects.Contains(content.UID);
            }
            return false;
        }

        /// <summary>
        /// Looks up the UID in the cached infrastructure list; a null content gives false.
        /// </summary>
        public virtual bool IsInfrastructureObject(IWinXContent content)
        {
            if (content != null)
            {
                return m_ramCache.UidLists.InfrastructureObjects.Contains(content.UID);
            }
            return false;
        }

        #endregion

        #region SYNC HANDLER

        /// <summary>
        /// Drops the task silently when disconnected or during logout. Otherwise the task is
        /// recorded in OpenTasks before it goes to the sync handler, so HasUncommittedChanges
        /// counts it. If no sync handler exists, the task stays recorded without being submitted.
        /// </summary>
        internal void SubmitSyncTask(TaskInfo taskInfo)
        {
            if (Connected()
                && !m_logoutTriggered)
            {
                m_ramCache.UidLists.AddOpenTasks(taskInfo);
                if (this.m_syncHandler != null)
                {
                    if (taskInfo.Type == TaskType.CreateNewContentOnServer)
                    {
                        Debug.WriteLine("SUBMITTING CREATE TASK: connected: {0}, logouttriggered: {1}, syncHandler: {2}",
                            this.Connected(), this.m_logoutTriggered, this.m_syncHandler != null ? "instance" : "null");
                    }
                    m_syncHandler.SubmitTask(taskInfo);
                }
            }
        }

        #endregion

        #region ROOT OBJECTS

        /// <summary>
        /// Returns the cached roots immediately and starts loading their on-demand properties
        /// without awaiting. When online and offlineSync is true, it also queues a
        /// GetRootObjectsTask carrying the callback. In that case it sets LoadData true and puts
        /// the task Id in Sender; otherwise LoadData is false.
        /// </summary>
        public virtual IDataProviderResult GetRootObjects(TaskStatusHandler callback = null, bool offlineSync = true)
        {
            if (!Connected()) return null;

            DataProviderContentResult result = new DataProviderContentResult();
            IList<IWinXContent> cachedContentObject = m_ramCache.ContentObjects.GetContentObjects(m_ramCache.UidLists.RootObjects);
            result.ResultList = GetCachedObjects(cachedContentObject);

            LoadOnDemandPropertiesAsync(cachedContentObject);
            result.ContentType = ContentType.Root;
            if (ReadFromOnlineSource() && offlineSync)
            {
                GetRootObjectsTask task = new GetRootObjectsTask(callback);
                task.KnownContent = GetKnownHierarchy(new HierarchyRoot(), 0, 1);
                SubmitSyncTask(task);

                result.LoadData = true;
                result.Sender = task.Id;
            }
            else
            {
                result.LoadData = false;
            }

            return result;
        }

        #endregion

        #region INFRASTRUCTURE OBJECTS

        /// <summary>
        /// Serves infrastructure objects from the cache only and never queues a request;
        /// TriggerInfrastructureUpdate is what refreshes them.
        /// </summary>
        public virtual IDataProviderResult GetInfrastructureObjects()
        {
            if (!Connected()) return null;

            DataProviderContentResult result = new DataProviderContentResult();
            result.ResultList = m_ramCache.ContentObjects.GetContentObjects(m_ramCache.UidLists.InfrastructureObjects);
            result.ContentType = ContentType.Infrastructure;
            result.LoadData = false;

            return result;
        }
        #endregion

        #region CONTENT OBJECTS

        /// <summary>
        /// Builds the task without submitting it. The parameters list children depth before parent
        /// depth, but GetKnownHierarchy receives parentDepth first, matching the (hierarchy,
        /// parent, child) order used for the root and infrastructure requests.
        /// </summary>
        internal GetContentLevelsTask CreateGetContentLevelTask(
            TaskStatusHandler callback,
            Guid startingPoint, int childrenDepth, int parentDepth, bool isBranchDownload = false)
        {
            return
            new GetContentLevelsTask(callback)
            {
                KnownContent = GetKnownHierarchy(new HierarchyStartingPoint(startingPoint), parentDepth, childrenDepth),
                StartingPoint = startingPoint,
                ParentDepth = parentDepth,
                ChildDepth = childrenDepth,
                IsBranchDownload = isBranchDownload
            };
        }

        #endregion
    }
}
