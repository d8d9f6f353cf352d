/*
 * Loads, caches, clears and walks WinX content for the client. It uses a RAM cache of content
 * objects, an optional local content database, optional document storage and an optional external
 * content storage. Startup loading runs LoadInitialDataFromLocalDatabaseToCache and then
 * LoadFullDataFromLocalDB. Each fetches objects from the database, fills their on-demand
 * properties, adds them to the RAM cache, and then resets and re-registers the classification
 * manager with that batch. Hierarchy queries recurse over the ParentUIDs and ChildUIDs of cached
 * objects, and the relation helpers edit those lists in place. The classification, popup and
 * redlining managers are created lazily through overridable factory methods and then reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using CYVIVEX.WinX.DataProvider.Classes.RamCache;
using CYVIVEX.WinX.DataProvider.Interfaces;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.DataProvider.Classes;
using CYVIVEX.WinX.Library.LiveValues;
using System.Collections.Concurrent;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service.DTO.V211;
using CYVIVEX.WinX.Redlining;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.WinX.DataProvider
{
    public partial class DataProvider : IDataProvider
    {
        #region Constructors

        #region Constructors

        /// <summary>
        /// Only the external storage is optional in the signature, but a null dataFactory is also
        /// tolerated: SetObjectFactory ignores it and leaves the factory and content manager unset.
        /// </summary>
        public DataProvider(IDataFactory dataFactory, IDocumentStorage documentStorage, IContentDatabaseService contentDatabase, IExternalContentStorage externalProvider = null)
        {
            // SetObjectFactory is virtual and is called from the constructor, so a subclass
            // override runs before that subclass's own constructor body has executed.
            SetObjectFactory(dataFactory);

            m_contentDatabaseService = contentDatabase;

            DocStorage = documentStorage;

            // When no external storage is passed, no ContentChanged subscription is made, and
            // external changes never reach this provider's listeners.
            m_externalDataStorage = externalProvider;

            // Content changes of the external storage are forwarded to this provider's listeners.
            if (m_externalDataStorage != null)
                m_externalDataStorage.ContentChanged += externalDataStorage_ContentChanged;
        }

        /// <summary>
        /// Returns the service passed to the constructor, which may be null; in that case
        /// UseLocalContentDatabase is false.
        /// </summary>
        public IContentDatabaseService ContentDatabaseService
        {
            get { return m_contentDatabaseService; }
        }

        /// <summary>
        /// Relays the external storage's sender and result unchanged, so listeners see the storage
        /// as the sender and not this provider.
        /// </summary>
        void externalDataStorage_ContentChanged(object sender, IDataProviderResult e)
        {
            OnContentChanged(sender, e);
        }

        /// <summary>
        /// A null factory is ignored and keeps any earlier factory and content manager. A non-null
        /// factory replaces both together, so the content manager is always built from the current
        /// factory.
        /// </summary>
        protected virtual void SetObjectFactory(IDataFactory dataFactory)
        {
            if (dataFactory != null)
            {
                m_objectFactory = dataFactory;
                m_contentManager = new DataService.ContentManager(m_objectFactory);
            }
        }

        #endregion Constructors

        #endregion

        #region Attributes
		
        protected CYVIVEX.WinX.Library.Interfaces.ISyncHandlerDataProvider m_syncHandler;
        protected ISyncHandlerSettings m_currentSyncHandlerSettings = null;

        protected bool m_connected;
        private int STABLECONNECTIONTIME_MINIMUM_SEC = 30; // Die Dauer nach der ein periodischer Verbindungsaufbau-Checker beendet wird.
        private int POLLINGINTERVAL_MSEC = 5000; // Das Zeitintervall nach dem ein periodischer Verbindungsaufbau-Checker prüft, ob die Verbindung hergestellt werden kann.

        /// <summary>
        /// Holds the content objects, the root and infrastructure UID lists and the meta
        /// definitions. ProcessWinXContentUpdate and ModifyRelationData read it without a null
        /// check, so it must be set before they are called.
        /// </summary>
        protected IRamCache m_ramCache;

        protected ISyncHandlerDataProvider m_liveValueSyncHandler;

        IDataFactory m_objectFactory;
        IContentManager m_contentManager;

        IExternalContentStorage m_externalDataStorage = null;
        IRedLiningManager m_redLineManager = null;
        IClassificationManager m_classificationManager = null;
        IPopupObjectManager m_popupManager = null;

        IDocumentStorage m_docStorage;
        UIDSet m_waitingForCreationOnServer = new UIDSet();
        UIDSet m_itemsToCreateInManualMode = new UIDSet();

        ILiveValueDataProvider m_liveValueProvider = null;

        IContentDatabaseService m_contentDatabaseService;

        /// <summary>
        /// The mode the user chose; OnSyncHandler_ConnectionReestablished switches back to it,
        /// while m_syncMode holds the mode currently in effect.
        /// </summary>
        SyncMode m_userSelectedSyncMode;
        SyncMode m_syncMode;

        private bool m_logoutTriggered = false;
        private bool m_initializing = true;

        private SyncMode[] m_availableSyncModes = null;

        BranchDownloadManager m_branchDownloadManager;

        #endregion

        #region Delegates

        public event ConnectionAliveStatusChangedHandler ConnectionAliveStatusChanged;

        /// <summary>
        /// Polling is stopped before the mode switch so the connection checker does not keep
        /// running once the link is back; null is passed as the second switch argument.
        /// </summary>
        void OnSyncHandler_ConnectionReestablished()
        {
            StopServiceConnectionPolling();
            InternalSwitchMode(m_userSelectedSyncMode, null);
        }

        #endregion

        #region IDataProvider

        /// <summary>
        /// Passed as the subset argument of DataQuery.GetQuery in the document and full-load
        /// queries.
        /// </summary>
        public const int _254_LazyLoading = 254;

        /// <summary>
        /// Subscribes the eight handlers that Detach removes again. It does nothing when no sync
        /// handler is set, and Detach must run before m_syncHandler is replaced, since it
        /// unsubscribes only from the current instance.
        /// </summary>
        private void AttachSyncHandlerEvents()
        {
            if (m_syncHandler != null)
            {
                m_syncHandler.GetRootObjectsTaskCompleted += OnGetRootObjectsTaskCompleted;
                m_syncHandler.GetInfrastructureObjectsTaskCompleted += OnGetInfrastructureObjectsTaskCompleted;
                m_syncHandler.GetContentLevelsTaskCompleted += OnGetContentLevelsTaskCompleted;
                m_syncHandler.UpdateTaskCompleted += OnUpdateTaskCompleted;
                m_syncHandler.CreateTaskCompleted += OnCreateTaskCompleted;
                m_syncHandler.LoadDocumentTaskCompleted += OnLoadDocumentTaskCompleted;
                m_syncHandler.SaveDocumentTaskCompleted += OnSaveDocumentTaskCompleted;
                m_syncHandler.ConnectionErrorThresholdExceeded += OnConnectionErrorThresholdExceeded;
            }
        }

        private void DetachSyncHandlerEvents()
        {
            if (m_syncHandler != null)
            {
                m_syncHandler.GetRootObjectsTaskCompleted -= OnGetRootObjectsTaskCompleted;
                m_syncHandler.GetInfrastructureObjectsTaskCompleted -= OnGetInfrastructureObjectsTaskCompleted;
                m_syncHandler.GetContentLevelsTaskCompleted -= OnGetContentLevelsTaskCompleted;
                m_syncHandler.UpdateTaskCompleted -= OnUpdateTaskCompleted;
                m_syncHandler.CreateTaskCompleted -= OnCreateTaskCompleted;
                m_syncHandler.LoadDocumentTaskCompleted -= OnLoadDocumentTaskCompleted;
                m_syncHandler.SaveDocumentTaskCompleted -= OnSaveDocumentTaskCompleted;
                m_syncHandler.ConnectionErrorThresholdExceeded -= OnConnectionErrorThresholdExceeded;
            }
        }

        /// <summary>
        /// Created on first access with this provider as its owner and reused afterwards.
        /// </summary>
        private BranchDownloadManager BranchDownloadManager
        {
            get
            {
                if (m_branchDownloadManager == null)
                {
                    m_branchDownloadManager = new BranchDownloadManager(this);
                }

                return m_branchDownloadManager;
            }
        }

        protected virtual bool UseLocalContentDatabase
        {
            get { return m_contentDatabaseService != null; }
        }

        internal virtual bool UseDocumentStorage
        {
            get { return (DocStorage != null); }
        }

        /// <summary>
        /// The order matters: ClearDocuments asks the database for document UIDs, so it must run
        /// before the database is cleared. The default false here keeps offline documents, unlike
        /// ClearDocuments' own default of true.
        /// </summary>
        protected virtual async Task ClearLocalCache(bool includeDocumentFiles = false)
        {
            ClearRAMCache();

            if (UseDocumentStorage)
            {
                await ClearDocuments(includeDocumentFiles);
            }

            if (UseLocalContentDatabase)
            {
                await m_contentDatabaseService.Clear();
            }
        }

        protected virtual void ClearRAMCache()
        {
            if (m_ramCache != null)
            {
                m_ramCache.ContentObjects.Clear();
                m_ramCache.UidLists.ClearAllUIDLists();
                m_ramCache.MetaDefinitions.Clear();
            }
        }

        /// <summary>
        /// Queries every document UID. With includeOfflineDocs all of them are processed; otherwise
        /// only those whose MetaPropertySet.OfflineDocument is false. For example, 3 documents with
        /// 1 offline gives 2 when the flag is false. The only deletion done here is
        /// DeleteLocalResource on each selected document.
        /// </summary>
        public virtual async Task ClearDocuments(bool includeOfflineDocs = true)
        {
            var documentUids = await m_contentDatabaseService.GetContentObjectGuids(DataQuery.GetQuery(SequenceSelection.All, ContentType.Document, _254_LazyLoading));
            if (documentUids != null)
            {
                List<Guid> toDelete = null;
                if (includeOfflineDocs)
                {
                    toDelete = new List<Guid>(documentUids);
                }
                else
                {
                    toDelete = new List<Guid>();
                    var contentObjectUids = await m_contentDatabaseService.GetContentObjects(documentUids);
                    foreach (var definition in contentObjectUids.Values)
                    {
                        if (!definition.MetaPropertySet.OfflineDocument)
                        {
                            toDelete.Add(definition.UID);
                        }
                    }
                }

                // The selected objects are fetched a second time, and the lookup by index expects
                // every UID in toDelete to be present and to be a WinXDocument.
                var contentObjects = await m_contentDatabaseService.GetContentObjects(toDelete);
                if (contentObjects != null)
                {
                    foreach (var docUID in toDelete)
                    {
                        ((WinXDocument)contentObjects[docUID]).DeleteLocalResource(DocStorage);
                    }
                }
            }
        }

        /// <summary>
        /// The login is loaded only for a non-empty name. The initial subset is then loaded and
        /// published before the full set, and the content filter and metadata threads start only
        /// after both loads finish.
        /// </summary>
        protected virtual async Task LoadDataFromLocalDB(string loginName, string profile, string masterDatabseName)
        {
            // load local login
            if (!string.IsNullOrEmpty(loginName))
            {
                await m_contentDatabaseService.LoadLoginAsync(loginName);
            }

			await LoadInitialDataFromLocalDatabaseToCache();
			
			await LoadFullDataFromLocalDB();

            var singleContentManager = SingleContentManager.Instance;
            // Both thread pools are sized to the processor count; on an 8-core machine each gets
            // 8.
            singleContentManager.StartThreadingContentFilter((uint)Environment.ProcessorCount);
            singleContentManager.StartThreadingMetadata((uint) Environment.ProcessorCount);
        }

        protected virtual async Task LoadFullDataFromLocalDB()
        {
            IList<Guid> contentObjectUids;
            // When m_specialLocalDBgetter is set, its UID list replaces the database query;
            // otherwise all content UIDs are queried with the range arguments 0 and 5000.
            if (m_specialLocalDBgetter == null)
            {
                contentObjectUids = await m_contentDatabaseService.GetContentObjectGuids(DataQuery.GetQuery(SequenceSelection.All, ContentType.All, _254_LazyLoading), 0, 5000);
            }
            else
            {
                contentObjectUids = m_specialLocalDBgetter();
            }

            if (contentObjectUids != null)
            {
                var contentObjects = await m_contentDatabaseService.GetContentObjects(contentObjectUids);
                if (contentObjects != null)
                {
                    await LoadOnDemandPropertiesAsync(contentObjects.Values);
                    AddContentObjectsToRAMCache(contentObjects.Values);
                }

                // Resetting and registering here replaces the registration made by
                // LoadInitialDataFromLocalDatabaseToCache with the full set just loaded.
                var classificationManager = GetClassificationManager();
                if (classificationManager != null)
                {
                    classificationManager.Reset();
                    classificationManager.RegisterContent(contentObjects.Values);
                    // The flag is set only when the query returned no objects at all; any
                    // non-empty result leaves it unchanged.
                    if (contentObjects.Count == 0)
                        ItemsLessThan10 = true;
                }

                // Serviced UIDs are reloaded after the full set is cached, as the initial load
                // also does at its end.
                await m_contentDatabaseService.LoadServicedUIDsAsync();
            }
        }

        protected virtual bool IsDatabaseUpdateNecessary { get; set; }

        /// <summary>
        /// Steps run in a fixed order: UID lists, then content levels, then objects with relation
        /// data (ClassificationBase subset, range 0 and 2000). Those objects get their properties
        /// filled and are cached before the classification manager is rebuilt and listeners are
        /// notified.
        /// </summary>
        protected async Task LoadInitialDataFromLocalDatabaseToCache()
        {
            // HierarchyRoot is the root of the displayed project tree (all objects which do not have a parent) and HierarchyInfrastructure contains all objects which describe the underlying structure.
            // ContentLevels contain parent/child relations.

            await LoadAllUidsFromLocalDatabaseToCache();

            await LoadContentLevelsFromLocalDatabaseToCache();

            var query = DataQuery.GetQuery(SequenceSelection.AllWithRelationData, ContentType.All, (int)Subset.ClassificationBase);
            var contentObjectsWithRelationData = await m_contentDatabaseService.GetContentObjects(query, 0, 2000);
            if (contentObjectsWithRelationData != null)
            {
                await LoadOnDemandPropertiesAsync(contentObjectsWithRelationData.Values);
                AddContentObjectsToRAMCache(contentObjectsWithRelationData.Values);
            }

            var classificationManager = GetClassificationManager();
            if (classificationManager != null)
            {
                classificationManager.Reset();
                classificationManager.RegisterContent(contentObjectsWithRelationData.Values);
            }

            // Raised with ContentType.Undefined and the Loaded state. When called from
            // LoadDataFromLocalDB, listeners can show the initial subset before
            // LoadFullDataFromLocalDB runs.
            OnContentChanged(this, new DataProviderContentResult()
            {
                State = (int)LoadResult.Loaded,
                ContentType = ContentType.Undefined
            });

            await m_contentDatabaseService.LoadServicedUIDsAsync();
        }

        /// <summary>
        /// Only non-null objects in the LazyObject state are considered, and of those only the ones
        /// for which SetCacheState(Loading) returns true are loaded. For example, with 4 inputs
        /// where one is null and one is not lazy, at most 2 are loaded.
        /// </summary>
        public virtual async Task LoadOnDemandPropertiesAsync(IEnumerable<IWinXContent> objects)
        {
            IList<IWinXContent> cachedObjects = GetCachedObjects(objects);

            if (cachedObjects != null && cachedObjects.Count > 0)
            {
                Debug.WriteLine("Load lazy properties {0}", cachedObjects.Count);

                // We have to mark these objects as currently beeing loaded
                var loadingObjects = new List<IWinXContent>();
                foreach (IWinXContent obj in cachedObjects)
                {
                    if (obj.SetCacheState(CacheState.Loading))
                    {
                        loadingObjects.Add(obj);
                    }
                }

                await m_contentDatabaseService.LoadOnDemandProperties(loadingObjects);

                foreach (IWinXContent loadedContent in loadingObjects)
                {
                    // The state returns to LazyObject rather than a separate loaded state, so
                    // these objects pass the GetCachedObjects filter again on a later call.
                    loadedContent.SetCacheState(CacheState.LazyObject);
                }
            }
        }

        /// <summary>
        /// Requires m_syncHandler to be set. Children fetched by the sync handler are merged into
        /// the cache first, so the ContentChanged result list is built from cached objects for the
        /// UIDs that were loaded.
        /// </summary>
        public virtual async Task LoadOnDemandChildrenAsync(IEnumerable<Guid> childUIDs)
        {
            var result = await m_syncHandler.LoadOnDemandChildrenAsync(childUIDs);

            await UpdateCacheFromServiceContents(null, result, true, null);

            OnContentChanged(this, new DataProviderContentResult()
            {
                State = (int)LoadResult.Loaded,
                ResultList = GetContentListForUIDs(result.LoadedContentUIDs)
            });
        }

        /// <summary>
        /// This synchronous variant does not prefilter on LazyObject and blocks on the database
        /// task with Wait, which reports failures wrapped in an AggregateException. Loaded objects
        /// are registered with the classification manager and announced with LoadData set to false.
        /// </summary>
        public virtual void LoadOnDemandProperties(IEnumerable<IWinXContent> objects)
        {
            List<IWinXContent> loadingObjects = new List<IWinXContent>();
            if (objects != null)
            {
                foreach (IWinXContent obj in objects)
                {
                    if (obj.SetCacheState(CacheState.Loading))
                    {
                        loadingObjects.Add(obj);
                    }
                }
            }

            if (loadingObjects.Count > 0)
            {
                m_contentDatabaseService.LoadOnDemandProperties(loadingObjects).Wait();

                foreach (IWinXContent loadedContent in loadingObjects)
                {
                    loadedContent.SetCacheState(CacheState.LazyObject);
                }

                // GetClassificationManager creates the manager if needed and throws if creation
                // fails, so this line never sees a null manager.
                GetClassificationManager().RegisterContent(loadingObjects, false);

                OnContentChanged(this, new DataProviderContentResult()
                {
                    ContentType = ContentType.Undefined,
                    LoadData = false,
                    ResultList = loadingObjects
                });
            }
        }

        /// <summary>
        /// This is async void, so an exception thrown by LoadOnDemandChildrenAsync cannot be
        /// awaited by the caller; it is caught and logged here.
        /// </summary>
        public virtual async void LoadOnDemandChildren(IEnumerable<Guid> childUIDs)
        {
            try
            {
                await LoadOnDemandChildrenAsync(childUIDs);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("LoadOnDemandChildren failed: {0}", ex);
            }
        }

        /// <summary>
        /// Never returns null: a null input gives an empty list, and null items or items not in the
        /// LazyObject state are skipped.
        /// </summary>
        private IList<IWinXContent> GetCachedObjects(
            IEnumerable<IWinXContent> objects)
        {
            List<IWinXContent> cachedObjects = new List<IWinXContent>();
            if (objects != null)
            {
                foreach(IWinXContent item in objects)
                {
                    if (item != null && item.CacheState == CacheState.LazyObject)
                    {
                        cachedObjects.Add(item);
                    }
                }
            }
            return cachedObjects;
        }


        /// <summary>
        /// Returns the database task, or null when there is no local database, so callers must
        /// check the result before awaiting it.
        /// </summary>
        private Task<bool> UpdateProperties(IDictionary<Guid, IEnumerable<IProperty>> propertiesByContentId)
        {
            if (UseLocalContentDatabase)
            {
                return m_contentDatabaseService.UpdateProperties(propertiesByContentId);
            }
            return null;
        }

        #endregion

        #region IDataProviderHelper members

        /// <summary>
        /// Created once and then reused. If the factory method returns null, a
        /// NullReferenceException is thrown, so callers get either a manager or an exception.
        /// </summary>
        public virtual IClassificationManager GetClassificationManager()
        {
            if (m_classificationManager == null)
            {
                m_classificationManager = CreateClassificationManagerInstance();

                if (m_classificationManager == null)
                {
                    throw new NullReferenceException("IClassificationManager: instance creation failed");
                }
            }
            return m_classificationManager;
        }

        /// <summary>
        /// Subclasses override this to supply their own classification manager; the result is
        /// cached by GetClassificationManager.
        /// </summary>
        protected virtual IClassificationManager CreateClassificationManagerInstance()
        {
            return new ClassificationManager(this);
        }

        /// <summary>
        /// Follows the same lazy, create-once pattern as GetClassificationManager, with
        /// CreatePopUpManagerInstance as the factory.
        /// </summary>
        public virtual IPopupObjectManager GetPopUpManager()
        {
            if (m_popupManager == null)
            {
                m_popupManager = CreatePopUpManagerInstance();

                if (m_popupManager == null)
                {
                    throw new NullReferenceException("IPopupObjectManager: instance creation failed");
                }
            }
            return m_popupManager;
        }

        protected virtual IPopupObjectManager CreatePopUpManagerInstance()
        {
            return new PopupObjectManager(this);
        }

        /// <summary>
        /// Follows the same lazy, create-once pattern, with CreateRedLiningManagerInstance as the
        /// factory.
        /// </summary>
        public virtual IRedLiningManager GetRedLiningManager()
        {
            if (m_redLineManager == null)
            {
                m_redLineManager = CreateRedLiningManagerInstance();

                if (m_redLineManager == null)
                {
                    throw new NullReferenceException("IRedLiningManager: instance creation failed");
                }
            }
            return m_redLineManager;
        }

        protected virtual IRedLiningManager CreateRedLiningManagerInstance()
        {
            return new CYVIVEX.WinX.Redlining.RedliningManager(this);
        }

        #endregion

        /// <summary>
        /// The collection uses hash sets, so content and relations reached along several paths
        /// appear only once. Depths count levels: childDepth 2 from an object collects its children
        /// and grandchildren, and 0 collects none.
        /// </summary>
        public IServiceContentLevelDelta GetKnownHierarchy(HierarchyStartingPointBase startPoint, int parentDepth = 0, int childDepth = 0)
        {
            ISet<IServiceContent> localContents = new HashSet<IServiceContent>();
            ISet<IServiceRelation> localRelations = new HashSet<IServiceRelation>();

            CollectKnownHierarchy(startPoint, parentDepth, childDepth, localContents, localRelations);

            return new ServiceContentLevelDelta()
            {
                Contents = localContents.ToList(),
                Relations = localRelations.ToList()
            };
        }

        /// <summary>
        /// Returns false for UIDs that are not cached locally, as well as for cached local
        /// instances.
        /// </summary>
        protected virtual bool ItemIsServiceInstance(Guid guid)
        {
            IWinXContent winXContent = GetLocalContentObject(guid);
            return winXContent != null && !ItemIsLocalInstance(winXContent);
        }

        /// <summary>
        /// Returns null, not an empty collection, when no RAM cache exists; CollectKnownHierarchy
        /// then adds no children.
        /// </summary>
        protected virtual ICollection<Guid> GetRootUids()
        {
            return (m_ramCache == null) ? null : m_ramCache.UidLists.RootObjects;
        }

        protected virtual ICollection<Guid> GetInfrastructureUids()
        {
            return (m_ramCache == null) ? null : m_ramCache.UidLists.InfrastructureObjects;
        }

        /// <summary>
        /// A null input gives null, not an empty set, and duplicate GUIDs collapse into one entry.
        /// </summary>
        private ICollection<Guid> ConvertServiceGuidsToGuids(ICollection<IServiceGuid> serviceGuids)
        {
            ISet<Guid> guids = null;

            if (serviceGuids != null)
            {
                guids = new HashSet<Guid>();
                foreach (IServiceGuid serviceGuid in serviceGuids)
                {
                    guids.Add(serviceGuid.Guid);
                }
            }

            return guids;
        }

        /// <summary>
        /// This method returns only the known content!
        /// As server does not send "deleted" data, the current known state can contain deleted but not yet 
        /// downloaded data. The caller of this method has to set the correct delete state of the result.
        /// </summary>
        private void CollectKnownHierarchy(HierarchyStartingPointBase startPoint, int parentDepth, int childDepth, ISet<IServiceContent> contents, ISet<IServiceRelation> relations)
        {
            // Both sets carry the result and the visited state across the recursion, so neither
            // may be null.
            if (contents == null || relations == null) return;

            ICollection<Guid> childUIDS = null;
            ICollection<Guid> parentUIDS = null;
            IWinXContent winXContent = null;

            ServiceRelationType contentTakeTypeFromTable = ServiceRelationType.ContentLevel;

            // Root and infrastructure starting points have no content of their own. Their parent
            // depth is forced to 0, and their children come from the cached root or infrastructure
            // UID list.
            if (startPoint is HierarchyRoot)
            {
                contentTakeTypeFromTable = ServiceRelationType.Root;
                parentDepth = 0;
                if (childDepth != 0)
                    childUIDS = GetRootUids();
            }
            else if (startPoint is HierarchyInfrastructure)
            {
                contentTakeTypeFromTable = ServiceRelationType.Infrastructure;
                parentDepth = 0;
                if (childDepth != 0)
                    childUIDS = GetInfrastructureUids();
            }
            else if (startPoint is HierarchyStartingPoint)
            {
                // UID.Value requires the starting point to carry a UID. The object itself is added
                // only when it is a service instance, but its relations are still walked.
                winXContent = GetLocalContentObject(((HierarchyStartingPoint)startPoint).UID.Value);
                if (winXContent != null)
                {
                    if (ItemIsServiceInstance(winXContent.UID))
                    {
                        contents.Add(new CYVIVEX.WinX.Library.Classes.ServiceContent()
                        {
                            Content = winXContent,
                            IsDeleted = winXContent.IsDeleted
                        });
                    }

                    if (parentDepth != 0)
                    {
                        parentUIDS = ConvertServiceGuidsToGuids(winXContent.ParentUIDs);
                    }

                    if (childDepth != 0)
                    {
                        childUIDS = ConvertServiceGuidsToGuids(winXContent.ChildUIDs);
                    }
                }
            }

            // Each upward step lowers parentDepth and passes childDepth 0, so a walk that goes to
            // parents never turns down to siblings. For example, parentDepth 2 reaches parents and
            // grandparents.
            if (winXContent != null && parentUIDS != null && parentDepth != 0)
            {
                // We are interested in all objects which claim this object to be their child. 
                // As drafts may have children not yet sent to the server, we accept all relations to any known (local) object without caring for "known to server".
                foreach (Guid parentUID in parentUIDS)
                {

                    // If no relation to any known instance, no warning or whatsoever.
                    // We just ignore the parent and the relation and hope the server will fix this in a later step.
                    // If we have got a known relation just have a look for the hierarchy
                    ServiceRelation serviceRelation = new ServiceRelation(
                        contentTakeTypeFromTable,
                        parentUID,
                        winXContent.UID,
                        false);

                    // call UpdateCache only when there is not yet the same relation in the _relations_ HashSet - in this case we stop collecting childs and parents in this branch as we have already been here
                    if (!relations.Contains(serviceRelation))
                    {
                        // The if covers only the Add. The recursive call runs for every relation
                        // not yet in the set, even when the relation is not recorded because one
                        // end is not a service instance.
                        if (ItemIsServiceInstance(winXContent.UID) && ItemIsServiceInstance(parentUID))
                            relations.Add(serviceRelation);

                            CollectKnownHierarchy(
                            new HierarchyStartingPoint(parentUID),
                            parentDepth - 1,
                            0,
                            contents, relations);
                    }
                }
            }

            // Mirrors the parent walk downwards: each step lowers childDepth and passes
            // parentDepth 0.
            if (childUIDS != null && childDepth != 0)
            {
                foreach (Guid childUID in childUIDS)
                {
                    ServiceRelationType takeContentTypeFromTable = (winXContent != null ? contentTakeTypeFromTable : contentTakeTypeFromTable);

                    // For root and infrastructure starting points winXContent is null, so these
                    // relations carry a null parent and the table type Root or
                    // Infrastructure.
                    ServiceRelation serviceRelation = new ServiceRelation(
                        takeContentTypeFromTable,
                        (winXContent != null ? winXContent.UID : null),
                        childUID,
                        false);

                    if (!relations.Contains(serviceRelation))
                    {
                        // For root and infrastructure starting points there is no parent object to
                        // check, so only the child must be a service instance for the relation to
                        // be recorded.
                        if (((winXContent == null) || ItemIsServiceInstance(winXContent.UID)) && ItemIsServiceInstance(childUID))
                            relations.Add(serviceRelation);

                        CollectKnownHierarchy(
                            new HierarchyStartingPoint(childUID),
                            0,
                            childDepth - 1,
                            contents, relations);
                    }
                }
            }
        }

        /// <summary>
        /// Converts a list of the contents to a list of contents as used by ALL old Viewers.
        /// </summary>
        /// <param name="win8Contents"></param>
        /// <returns></returns>
        private static IList<IContent> ConvertWin8ContentListToContentList(IEnumerable<IWinXContent> win8Contents)
        {
            // Cast throws an InvalidCastException if any element does not implement IContent, and
            // a null input throws an ArgumentNullException.
            return win8Contents.Cast<IContent>().ToList();
        }

        /// <summary>
        /// Given relations A→B (deleted), A→C and D→A with contentUID A, childRelations true yields
        /// toDelete {B} and toCreate {C}, while false yields toCreate {D}. Relations missing either
        /// end are skipped, and a UID with both a deleted and a live relation lands in both sets.
        /// </summary>
        private void FilterRelationsForUID(IList<IServiceRelation> relations, Guid contentUID, bool childRelations, out HashSet<Guid> toDelete, out HashSet<Guid> toCreate)
        {
            toDelete = new HashSet<Guid>();
            toCreate = new HashSet<Guid>();

            if (relations != null)
            {
                foreach (IServiceRelation relation in relations)
                {
                    if (relation.Parent.HasValue && relation.Child.HasValue)
                    {
                        Guid guidInQuestion = System.Guid.Empty;

                        if ((childRelations && relation.Parent.Value.Equals(contentUID)) ||
                             (!childRelations && relation.Child.Value.Equals(contentUID)))
                        {
                            guidInQuestion = (childRelations) ? relation.Child.Value : relation.Parent.Value;
                        }

                        if (guidInQuestion != System.Guid.Empty)
                        {
                            if (relation.IsDeleted)
                            {
                                toDelete.Add(guidInQuestion);
                            }
                            else
                            {
                                toCreate.Add(guidInQuestion);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The cache is looked up by originUID when it is given, otherwise by the content's own
        /// UID. Nothing happens for null content or a UID that is not cached, and the updated
        /// object is not put into the cache here.
        /// </summary>
        protected virtual void ProcessWinXContentUpdate(IWinXContent updatedContent, Guid? originUID = null)
        {
            if (updatedContent != null)
            {
                Guid UID = updatedContent.UID;
                if (originUID.HasValue)
                {
                    UID = originUID.Value;
                }
                
                IWinXContent objInCache = m_ramCache.ContentObjects.GetContentObject(UID);

                if (objInCache != null)
                {
                    // The incoming object takes over the cached relation lists, so an update
                    // without relation data keeps the parents and children already known.
                    updatedContent.ChildUIDs = objInCache.ChildUIDs;
                    updatedContent.ParentUIDs = objInCache.ParentUIDs;

                    // Registration goes to the kernel's classification manager, not to the one
                    // returned by GetClassificationManager, and is skipped when the kernel has
                    // none.
                    if (CYVIVEX.Kernel.Kernel.ClassificationManager != null)
                        CYVIVEX.Kernel.Kernel.ClassificationManager.RegisterContent(updatedContent, true);
                }
            }
        }

        /// <summary>
        /// Only this object's child or parent list is changed; the related object's opposite list
        /// is left as it is. Nothing happens when contentUID is not cached.
        /// </summary>
        private void ModifyRelationData(Guid contentUID, Guid relatedUID, bool childRelation, bool delete)
        {
            IWinXContent contentObject = m_ramCache.ContentObjects.GetContentObject(contentUID);

            if (contentObject != null)
            {
                IServiceGuid searchableRelation = new ServiceGuid(relatedUID, false);

                IList<IServiceGuid> relations = (childRelation) ? contentObject.ChildUIDs : contentObject.ParentUIDs;

                // OnContentRelationChanged fires only when the list really changed, so removing a
                // missing relation or adding an existing one is silent and leaves the list as it
                // was.
                if (delete)
                {
                    if (relations.Contains(searchableRelation))
                    {
                        relations.Remove(searchableRelation);

                        contentObject.OnContentRelationChanged();
                    }
                }
                else
                {
                    if (!relations.Contains(searchableRelation))
                    {
                        relations.Add(searchableRelation);
                        contentObject.OnContentRelationChanged(); 
                    }
                }
            }

        }

    }
}
