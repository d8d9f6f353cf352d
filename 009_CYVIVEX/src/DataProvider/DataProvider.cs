/*
 * Keeps one session's content objects, meta definitions and uid lists in an in-memory RAM cache.
 * The cache can be backed by a local content database and by the session's document storage, and
 * anything it lacks is passed to the session's sync manager. Connect builds a fresh cache and
 * loads meta definitions, infrastructure objects and root objects from the database.
 * OnConnectionEstablished then runs a meta definition update, a full local load and document
 * checks in the background before OnInitialized starts the kernel services and the sync mode. Read
 * methods return what the cache holds at once and start property loads or server updates. Save and
 * delete methods change the cache, then the database, then raise events. Disconnect tears these
 * steps down and drops the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.DataProvider.Classes.RamCache;
using CYVIVEX.DataProvider.Interfaces;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.LiveValues;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.Redlining;
using CYVIVEX.Service.DTO.V211;

namespace CYVIVEX.DataProvider
{
    /// <summary>
    /// Serves both the data provider and the paste manager contracts. Every paste call is forwarded
    /// to the content manager that SetObjectFactory creates, and a missing content manager makes
    /// those calls report false.
    /// </summary>
    public class DataProvider : IDataProvider, IPasteManager
    {
        #region members

        /// <summary>
        /// Payload of MetaDefinitionsUpdated, built only by OnMetaDefinitionsUpdated. Error is
        /// filled only for the RequestError status raised when the background meta definition
        /// update throws.
        /// </summary>
        private class MetaDefsUpdateArgs : IMetaDefsUpdateEventArgs
        {
            public MetaDefsUpdateStatus Status { get; internal set; }

            public Exception Error { get; internal set; }
        }

        /// <summary>
        /// First entry of the two display strings that CreateNewContentObject gives a fresh object;
        /// the second entry is the meta definition's display string.
        /// </summary>
        private static string NEW_OBJECT_NAME = "NEW";
        /// <summary>
        /// Database version compared in LoadFullDataFromLocalDB. A stored version below this value,
        /// or no stored version (read as 0), marks the database as needing an update. After a
        /// successful upgrade this value is written back as the new version.
        /// </summary>
        public const int _254_LazyLoading = 254;

        private const int MAX_SYNC_AGE_MINUTES = 10;

        /// <summary>
        /// Key for the per-session services held by the kernel (document storage and sync manager).
        /// It is also handed to the live value provider and the unlock manager. It stays null when
        /// the constructor receives none.
        /// </summary>
        public string SessionId { get; private set; }

        /// <summary>
        /// Created by InitRAMCache during each connect and set to null by DeInitRAMCache. Some
        /// members check it for null, but many dereference it directly and therefore require a
        /// connected provider.
        /// </summary>
        protected IRamCache m_ramCache;

        private IContentManager m_contentManager;
        private IContentDatabaseService m_contentDatabaseService;
        private IExternalContentStorage m_externalDataStorage;
        protected ISyncHandlerSettings m_currentSyncHandlerSettings;
        private IDataFactory m_objectFactory;
        /// <summary>
        /// Backing value of Connected(). Connect sets it before loading so that code running during
        /// EstablishConnection already sees a connected provider. Afterwards it holds the outcome
        /// of the connect.
        /// </summary>
        protected bool m_loggedIn;


        /// <summary>
        /// Looked up from the kernel by SessionId on every access instead of being cached, so it
        /// reflects whatever storage is registered for the session at that moment. A null result
        /// turns off every document feature through UseDocumentStorage.
        /// </summary>
        public IDocumentStorage DocumentStorage
        {
            get
            {
                return Kernel.Kernel.GetDocumentStorage(SessionId);
            }
        }


        private IRedLiningManager m_redLineManager;
        private IClassificationManager m_classificationManager;
        private IPopupObjectManager m_popupManager;
        private ILiveValueDataProvider m_liveValueProvider;

        /// <summary>
        /// Three-state choice for outdated meta definitions. Null means undecided, so
        /// SetMetaDefinitions raises LocalMetaDefinitionsOutdated to ask. True means replace
        /// automatically. False means only report Outdated. OnDisconnected resets it to null for
        /// the next login.
        /// </summary>
        private bool? mAlwaysReplaceOutdatedMetaDefs;
        #endregion

        #region Events

        public event ContentChangedHandler ContentChanged;
        public event ContentCreatedHandler ContentCreated;

        /// <summary>
        /// Raised by RemoveFromLocalCache when withEvent is set; the third argument carries an
        /// optional successor id for the removed object.
        /// </summary>
        public event ContentChangedHandler ContentInvalidated;

        public event ConnectionEstablishedHandler ConnectionEstablished;
        public event InitializationChangedHandler InitializationChanged;
        public event DisconnectedHandler Disconnected;

        public event MetaDefinitionsUpdatedHandler MetaDefinitionsUpdated;
        public event DataUpdateHandler InfrastructureObjectsUpdated;
        public event DataUpdateHandler RootObjectsUpdated;
        public event LocalMetaDefinitionsOutdatedHandler LocalMetaDefinitionsOutdated;

        public event DatabaseStateChangedHandler DatabaseStateChanged;

        public event RedliningStartedHandler RedliningStarted;

        public event InfrastructureAndRootObjectsAvailableHandler InfrastructureAndRootObjectsAvailable;

        #endregion

        #region constructor
        /// <summary>
        /// SetObjectFactory runs first so the content manager exists before anything else is set
        /// up. Only the external storage's change event is wired here; the RAM cache, database
        /// loading and the sync manager wait for Connect.
        /// </summary>
        public DataProvider(IDataFactory dataFactory, IContentDatabaseService contentDatabase, IExternalContentStorage externalProvider = null, string sessionId = null)
        {
            SetObjectFactory(dataFactory);

            m_contentDatabaseService = contentDatabase;

            m_objectFactory = dataFactory;

            m_externalDataStorage = externalProvider;
            if (m_externalDataStorage != null)
            {

                // Each change in the external storage becomes an ordinary ContentChanged
                // notification through externalDataStorage_ContentChanged.
                m_externalDataStorage.ContentChanged += externalDataStorage_ContentChanged;
            }

            this.SessionId = sessionId;
        }
      
        public IContentDatabaseService ContentDatabaseService
        {
            get
            {
                return m_contentDatabaseService;
            }
        }

        /// <summary>
        /// The replacement uid is dropped: subscribers to ContentChanged receive only the changed
        /// uid, with null as the third argument.
        /// </summary>
        private void externalDataStorage_ContentChanged(object sender, Guid uid, Guid? replacementUid)
        {
            OnContentChanged(uid);
        }

        /// <summary>
        /// A null factory leaves m_contentManager as it was, which is null on the first call. In
        /// that case CreateNewContentObject returns null and every paste call returns false.
        /// </summary>
        protected virtual void SetObjectFactory(IDataFactory dataFactory)
        {
            m_objectFactory = dataFactory;

            if (dataFactory != null)
            {
                m_contentManager = new DataService.ContentManager(this, dataFactory);
            }
        }

        /// <summary>
        /// Decides whether any database call is made at all. LoadDataFromLocalDB throws when this
        /// is false, so EstablishConnection calls it only inside this check.
        /// </summary>
        protected virtual bool UseLocalContentDatabase
        {
            get
            {
                return m_contentDatabaseService != null;
            }
        }

        public IContentDatabaseService ContentDatabase
        {
            get
            {
                return m_contentDatabaseService;
            }
        }

        public bool UserRequestedMetaDefReplacement { get; set; }

        /// <summary>
        /// Manages documents which have been changed offline, documents created offline and changed and created infrastructure documents
        /// </summary>
        /// <value>The document storage.</value>
        internal virtual bool UseDocumentStorage
        {
            get
            {
                return DocumentStorage != null;
            }
        }
        #endregion

        /// <summary>
        /// Wipes the database, then the RAM cache contents, then the storage's cache of changed
        /// documents. Documents kept in storage are not deleted here; ClearLocalDocuments does
        /// that. ReplaceMetaDefinitions and PurgeLocalChanges use this method.
        /// </summary>
        protected virtual async Task ClearLocalCache()
        {
            if (UseLocalContentDatabase)
            {
                await m_contentDatabaseService.ClearDatabase();
            }
            ClearRAMCache();

            if (UseDocumentStorage)
            {
                DocumentStorage.ClearChangedCache();
            }
        }

        /// <summary>
        /// Removes the stored documents and their changed cache, but leaves the database and the
        /// RAM cache as they are.
        /// </summary>
        protected virtual async Task ClearLocalDocuments()
        {
            if (UseDocumentStorage)
            {
                await DocumentStorage.ClearDocumentStorage();
                DocumentStorage.ClearChangedCache();
            }

        }

        /// <Summary>
        ///  clear the cache
        /// <Summary/>
        protected virtual void ClearRAMCache()
        {
            // Empties the three parts of the cache but keeps the cache object and its ContentAdded
            // subscription. Only DeInitRAMCache drops the object itself.
            if (m_ramCache != null)
            {
                m_ramCache.ContentObjects.Clear();
                m_ramCache.UidLists.ClearAllUIDLists();
                m_ramCache.MetaDefinitions.Clear();
            }
        }

        /// <summary>
        /// Needs InitRAMCache to have run, since m_ramCache is used without a check. The order
        /// matters: meta definitions are loaded into the cache and handed to the factory before any
        /// content object is loaded, because LoadContentObjects receives the cached meta
        /// definitions.
        /// </summary>
        protected virtual async Task LoadDataFromLocalDB(string loginName, string profile)
        {
            if (!UseLocalContentDatabase)
            {
                throw new InvalidOperationException("Loading data from local db failed as there is no database configured !");
            }

            await m_contentDatabaseService.MountOrCreateDatabase(loginName, profile);
            var metaDefStorage = m_ramCache.MetaDefinitions;

            var metadefs = await m_contentDatabaseService.LoadMetadefinitions();
            metaDefStorage.AddNewMetaDefinitions(metadefs);
            // clear temporary list
            metaDefStorage = null;


            // The factory has to be a DataServiceObjectFactory at this point; any other type makes
            // the as-cast yield null and the call then throws.
            if (m_objectFactory != null)
            {
                (m_objectFactory as Classes.ContentFactory.DataServiceObjectFactory).SetMetadefinitions(m_ramCache.MetaDefinitions.GetMetaDefinitions());
            }

            await LoadInitialDataFromLocalDatabaseToCache();
        }

        protected virtual bool IsDatabaseUpdateNecessary { get; set; }

        /// <summary>
        /// Records every stored infrastructure uid and root uid in the cache's uid lists, then
        /// loads all of those objects in one batch. A uid that appears in both lists is requested
        /// twice.
        /// </summary>
        protected async Task LoadInitialDataFromLocalDatabaseToCache()
        {
            List<Guid> allUids = new List<Guid>();

            var infrastructureIds = await m_contentDatabaseService.LoadInfrastructureObjectUIDs();
            allUids.AddRange(infrastructureIds);
            foreach (var guid in infrastructureIds)
            {
                m_ramCache.UidLists.AddInfrastructureObjects(guid);
            }
            var rootObjects = await m_contentDatabaseService.LoadRootObjectUIDs();
            allUids.AddRange(rootObjects);
            foreach (var guidOfRoot in rootObjects)
            {
                m_ramCache.UidLists.AddRootObjects(guidOfRoot);
            }

            // load objects first without properties
            IList<IWinXContent> objects = await m_contentDatabaseService.LoadContentObjects(m_ramCache.MetaDefinitions.GetMetaDefinitions(), allUids.ToArray());

            // Passing true marks an initial load. It travels through the ContentAdded event to
            // OnContentObjectsAddedToRamCache, which registers the objects for classification with
            // false and calls OnContentLoaded(true).
            AddNewContentObjectsToRamCache(objects, true);
        }

        /// <summary>
        /// Loads every stored object after deciding whether the database needs an update. For
        /// example, a stored version of 253 gives true, 254 gives false, and a missing version
        /// counts as 0 and gives true. The decision is kept in IsDatabaseUpdateNecessary for
        /// OnInitialized, and its negation is passed to LoadAllContentObjects.
        /// </summary>
        protected virtual async Task LoadFullDataFromLocalDB()
        {

            IsDatabaseUpdateNecessary = ((await m_contentDatabaseService.GetDatabaseVersion()) ?? 0) < _254_LazyLoading;

            if (Kernel.Kernel.HierarchyFilter != null)
            {
                bool filterUpdateNecessary = IsDatabaseUpdateNecessary;
                var filterHashNotMatching = await Kernel.Kernel.HierarchyFilter.DatabaseUpdateNecessary(m_contentDatabaseService);
                // The filter's hash check is awaited before the OR, so it runs even when the
                // version has already required an update.
                IsDatabaseUpdateNecessary = filterUpdateNecessary || filterHashNotMatching;
            }

            // load objects first without properties
            IList<IWinXContent> objects = await m_contentDatabaseService.LoadAllContentObjects(m_ramCache.MetaDefinitions.GetMetaDefinitions(), !IsDatabaseUpdateNecessary);

            AddNewContentObjectsToRamCache(objects, true);
        }

        #region access content cache

        /// <Summary>
        /// reset OnDemandLoaded Property in each content object
        /// after clearing the content cache all content objects has to be reloaded
        /// <Summary/>
        public virtual void ClearContentCache()
        {
            foreach (IWinXContent content in m_ramCache.ContentObjects.AllItems)
            {
                content.ClearCache();
            }
            // Forces a full collection right after every object has dropped its cached data, so
            // the freed memory is reclaimed at once.
            System.GC.Collect();
        }




        /// <summary>
        /// Only objects whose SetCacheState(FullFromDB) returns true are queued, so the object's
        /// own state decides whether it still needs a load. After the database fills in their
        /// properties they are marked Full. Without a local database nothing happens and no state
        /// changes. Most callers in this class start this method without awaiting it.
        /// </summary>
        public async virtual Task LoadOnDemandPropertiesAsync(IEnumerable<IWinXContent> objects)
        {
            if (UseLocalContentDatabase)
            {
                var objectsToLoad = new List<IWinXContent>();
                if (objects != null)
                {
                    foreach (var obj in objects)
                    {
                        // SetCacheState returning false means the object is skipped. Such an
                        // object keeps its state and is not reported again.
                        if (obj.SetCacheState(CacheState.FullFromDB))
                        {
                            objectsToLoad.Add(obj);
                        }
                    }
                }

                if (objectsToLoad != null && objectsToLoad.Count > 0)
                {
                    // ConfigureAwait(false) lets the state updates and the follow-up task continue
                    // on a pool thread instead of the caller's context.
                    await m_contentDatabaseService.LoadOnDemandProperties(objectsToLoad).ConfigureAwait(false);
                    foreach (var o in objectsToLoad)
                    {
                        o.SetCacheState(CacheState.Full);
                    }

                    // Not awaited: the returned task completes before classification registration
                    // runs and before ContentChanged fires for each loaded uid. Listeners
                    // therefore learn about the new properties through those events, not through
                    // the task.
                    Task.Run(() =>
                    {
                        GetClassificationManager().RegisterContent(objectsToLoad, false);
                        foreach (var c in objectsToLoad)
                        {
                            OnContentChanged(c.UID);
                        }
                    });

                }
            }
        }


        /// <summary>
        /// Blocking twin of LoadOnDemandPropertiesAsync with the same selection and state changes.
        /// Wait() keeps the caller waiting until the database load ends, and a failed load surfaces
        /// as an AggregateException. Notifications still follow on a pool thread.
        /// </summary>
        public virtual void LoadOnDemandProperties(IEnumerable<IWinXContent> objects)
        {
            if (UseLocalContentDatabase)
            {
                var objectsToLoad = new List<IWinXContent>();
                if (objects != null)
                {
                    foreach (var obj in objects)
                    {
                        if (obj.SetCacheState(CacheState.FullFromDB))
                        {
                            objectsToLoad.Add(obj);
                        }
                    }
                }

                if (objectsToLoad != null && objectsToLoad.Count > 0)
                {
                    // Everything below runs only after the properties have been loaded, which is
                    // the difference from the async variant.
                    m_contentDatabaseService.LoadOnDemandProperties(objectsToLoad).Wait();
                    foreach (var o in objectsToLoad)
                    {
                        o.SetCacheState(CacheState.Full);
                    }

                    Task.Run(() =>
                    {
                        GetClassificationManager().RegisterContent(objectsToLoad, false);
                        foreach (var c in objectsToLoad)
                        {
                            OnContentChanged(c.UID);
                        }
                    });

                }


            }
        }


        /// <summary>
        /// Filters a list down to objects already in the Full state. The getters use it to return
        /// only loaded objects at once while the rest load in the background. For example, five
        /// roots of which two are Full return two objects now, and the other three arrive later
        /// through ContentChanged.
        /// </summary>
        private IList<IWinXContent> GetCachedObjects(IEnumerable<IWinXContent> objects)
        {
            List<IWinXContent> cached = new List<IWinXContent>();
            if (objects != null)
            {
                foreach (var o in objects)
                {
                    if (o != null && o.CacheState == CacheState.Full)
                    {
                        cached.Add(o);
                    }
                }
            }
            return cached;
        }

        /// <summary>
        /// Returns null rather than a task when there is no database. The caller in OnInitialized
        /// checks UseLocalContentDatabase first, so it does not get a null here.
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

        #region access kernel

        /// <summary>
        /// Created lazily on first use through the overridable factory method, then reused. A
        /// factory that returns null makes this getter throw instead of handing out null.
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
        /// The classification manager is built with this provider; OnContentObjectsAddedToRamCache
        /// later casts the returned instance to ClassificationManager.
        /// </summary>
        protected virtual IClassificationManager CreateClassificationManagerInstance()
        {
            return new Kernel.Classification.ClassificationManager(this);
        }

        /// <summary>
        /// Lazy creation and the null check follow the same pattern as GetClassificationManager.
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
            return new WinX.PopupObjectManager(this);
        }

        /// <summary>
        /// Lazy creation and the null check follow the same pattern as GetClassificationManager.
        /// The redlining paths rely on this getter.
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
            return new RedliningManager(this);
        }

        #endregion

        #region virtual access

        /// <summary>
        /// Reads only the RAM cache and asks the sync manager for nothing. Results are collected in
        /// sets, so a content or relation reached along two paths is kept once, according to the
        /// equality of those types.
        /// </summary>
        public IServiceContentLevelDelta GetKnownHierarchy(HierarchyStartingPointBase startPoint, int parentDepth = 0, int childDepth = 0)
        {
            ISet<IServiceContent> contents = new HashSet<IServiceContent>();
            ISet<IServiceRelation> relations = new HashSet<IServiceRelation>();

            CollectKnownHierarchy(startPoint, parentDepth, childDepth, contents, relations);

            return new ServiceContentLevelDelta { Contents = contents.ToList(), Relations = relations.ToList() };
        }

        /// <summary>
        /// True only for an object that is in the cache and is not a new local instance. A uid
        /// missing from the cache gives false.
        /// </summary>
        protected virtual bool ItemIsServiceInstance(Guid guid)
        {
            var globalItem = GetLocalContentObject(guid);
            return globalItem != null && !ItemIsLocalInstance(globalItem);
        }

        /// <summary>
        /// Returns null when no cache exists. CollectKnownHierarchy and GetLocalRootObjects both
        /// handle that null.
        /// </summary>
        protected virtual ICollection<Guid> GetRootUids()
        {
            if (m_ramCache != null)
            {
                return m_ramCache.UidLists.RootObjects;
            }
            return null;
        }

        protected virtual ICollection<Guid> GetInfrastructureUids()
        {
            if (m_ramCache != null)
            {
                return m_ramCache.UidLists.InfrastructureObjects;
            }
            return null;
        }

        /// <summary>
        /// Walks up or down from a start point, lowering the depth by one at each step. A parent
        /// step passes a child depth of 0 and a child step passes a parent depth of 0, so each
        /// branch goes in only one direction. For example, a child depth of 2 from X collects X,
        /// its children and its grandchildren, with relations for both levels. A negative depth
        /// does not reach zero by decrementing.
        /// </summary>
        private void CollectKnownHierarchy(HierarchyStartingPointBase startPoint, int parentDepth, int childDepth, ISet<IServiceContent> contents, ISet<IServiceRelation> relations)
        {
            if (contents == null || relations == null)
            {
                return;
            }

            ICollection<Guid> childGuids = null;
            ICollection<Guid> parentGuids = null;
            IWinXContent contentItem = null;
            var relationType = ServiceRelationType.CONTENTRELATION;

            // The root and infrastructure start points have no content of their own. Their parent
            // depth is forced to 0 and their children come from the uid lists.
            if (startPoint is HierarchyRoot)
            {
                relationType = ServiceRelationType.ROOTRELATION;
                parentDepth = 0;
                if (childDepth != 0)
                {
                    childGuids = GetRootUids();
                }
            }
            else if (startPoint is HierarchyInfrastructure)
            {
                relationType = ServiceRelationType.INFRASTRUCTURERELATION;
                parentDepth = 0;
                if (childDepth != 0)
                {
                    childGuids = GetInfrastructureUids();
                }
            }
            else if (startPoint is HierarchyStartingPoint)
            {
                // Reading UID.Value needs the starting point to carry a uid; a null UID throws
                // InvalidOperationException.
                contentItem = GetLocalContentObject((startPoint as HierarchyStartingPoint).UID.Value);
                if (contentItem != null)
                {
                    if (ItemIsServiceInstance(contentItem.UID))
                    {
                        // New local objects are left out of the contents, but the walk still
                        // passes through them to reach their relatives.
                        contents.Add(new ServiceContent { Content = contentItem, IsDeleted = contentItem.IsDeleted });
                    }

                    if (parentDepth != 0)
                    {
                        parentGuids = contentItem.ParentUIDs;
                    }
                    if (childDepth != 0)
                    {
                        childGuids = contentItem.ChildUIDs;
                    }

                }
            }
            // Parent relations are built only from a real content item, so the root and
            // infrastructure start points, where contentItem stays null, skip this block.
            if (contentItem != null && parentGuids != null && parentDepth != 0)
            {
                foreach (var parentGuid in parentGuids)
                {
                    var newRelation = new ServiceRelation(relationType, parentGuid, contentItem.UID, false);

                    if (!relations.Contains(newRelation))
                    {
                        if (ItemIsServiceInstance(contentItem.UID) && ItemIsServiceInstance(parentGuid))
                        {
                            relations.Add(newRelation);
                        }
                        // The recursion uses a plain HierarchyStartingPoint, so relations found
                        // deeper down always get CONTENTRELATION. An already known relation stops
                        // the recursion into that parent.
                        CollectKnownHierarchy(new HierarchyStartingPoint(parentGuid), parentDepth - 1, 0, contents, relations);
                    }
                }
            }
            // For the root and infrastructure start points the relation has a null parent and the
            // type ROOTRELATION or INFRASTRUCTURERELATION.
            if (childGuids != null && childDepth != 0)
            {
                foreach (var childGuid in childGuids)
                {
                    var newRelation = new ServiceRelation(relationType, (contentItem != null) ? contentItem.UID : null, childGuid, false);

                    if (!relations.Contains(newRelation))
                    {
                        if (contentItem == null || ItemIsServiceInstance(contentItem.UID))
                        {
                            if (ItemIsServiceInstance(childGuid))
                            {
                                relations.Add(newRelation);
                            }
                        }
                        // The walk recurses into every child not yet related, even when no
                        // relation was added because one side is a local instance.
                        CollectKnownHierarchy(new HierarchyStartingPoint(childGuid), 0, childDepth - 1, contents, relations);
                    }
                }
            }
        }

        #endregion

        #region connect
        /// <summary>
        /// Login name of the current kernel user. ReplaceMetaDefinitions uses it when it mounts the
        /// database again.
        /// </summary>
        protected virtual string LoginName
        {
            get
            {
                if (Kernel.Kernel.AuthenticationManager != null)
                {
                    return Kernel.Kernel.AuthenticationManager.CurrentUser;
                }
                return null;
            }
        }

        private string ProfileName { get; set; }

        /// <summary>
        /// Makes OnConnectionEstablished start the background initialization only once per login.
        /// EstablishConnection and OnDisconnected both reset it to false.
        /// </summary>
        private bool EventForCurrentLoginThrownOnce { get; set; }

        /// <summary>
        /// Runs the full connect path again with the current user and FullSync; Disconnect is not
        /// called first.
        /// </summary>
        public virtual async Task<bool> ReConnect(string profile)
        {
            return await Connect(profile);
        }

        /// <summary>
        /// Needs Kernel.AuthenticationManager to be set, since its CurrentUser is read without a
        /// null check.
        /// </summary>
        public virtual async Task<bool> Connect(string profile, SyncMode syncMode = SyncMode.FullSync)
        {
            return await Connect(Kernel.Kernel.AuthenticationManager.CurrentUser, profile, null, syncMode);
        }

        /// <summary>
        /// Connect establishes the connection, then on success starts the background initialization
        /// through OnConnectionEstablished. It returns before that initialization ends;
        /// InitializationChanged and InfrastructureAndRootObjectsAvailable report its progress.
        /// </summary>
        public virtual async Task<bool> Connect(string userName, string profile, string password, SyncMode syncMode = SyncMode.FullSync)
        {

            m_loggedIn = true;
            var success = await EstablishConnection(userName, profile);

            m_loggedIn = success;
            if (!m_loggedIn)
            {
                return false;
            }

            OnConnectionEstablished(this, syncMode);
            return true;
        }

        /// <summary>
        /// Reuses the session's sync manager or creates and registers a new one, then initializes
        /// it with the settings and the object factory. This does not touch m_loggedIn. Null
        /// settings give false and change nothing.
        /// </summary>
        public bool Connect(ISyncHandlerSettings settings)
        {
            if (settings != null)
            {
                var syncHandler = Kernel.Kernel.GetSyncManager(SessionId);
                if (syncHandler == null)
                {
                    syncHandler = new SyncHandler.Classes.SyncManager(SessionId);
                    Kernel.Kernel.SetSyncManager(syncHandler);
                }

                syncHandler.Initialize(settings, m_objectFactory, true);
                return true;
            }
            return false;
        }

        protected ISyncManager SyncManager
        {
            get
            {
                return Kernel.Kernel.GetSyncManager(SessionId);
            }
        }

        /// <summary>
        /// Wraps one user's credentials into a list and logs in as a single user (isTeam false).
        /// </summary>
        public LoginResult TryOnlineLogin(string userName, string password)
        {
            var credentials = new List<CredentialInformation>() {
                new CredentialInformation(){
                    UserName = userName,
                    Password = password
                }

            };

            return TryOnlineLogin(credentials, false);
        }


        /// <summary>
        /// Needs a sync manager registered for the session, which Connect(ISyncHandlerSettings)
        /// provides; otherwise it throws before trying anything. Any exception from the
        /// classification reset or from the login is caught and reported as CONNECTION_ERROR.
        /// </summary>
        public LoginResult TryOnlineLogin(IList<CredentialInformation> credentials, bool isTeam = true)
        {
            if (SyncManager == null)
            {
                throw new NullReferenceException("Provider not connected yet!");
            }

            try
            {

                // The classification manager is reset before each login attempt, so its state
                // starts empty for the user who is logging in.
                GetClassificationManager().Reset();

                return SyncManager.Login(credentials, isTeam);
            }
            catch (Exception)
            {
            }

            return new LoginResult()
            {
                Type = LoginResultType.CONNECTION_ERROR
            };
        }
        #endregion

        /// <summary>
        /// Stores the profile for later remounts, builds a fresh RAM cache and loads the local
        /// database. A failed load throws out of here; otherwise the result is true.
        /// </summary>
        private async Task<bool> EstablishConnection(string userName, string profile)
        {
            ProfileName = profile;

            // A new cache object is created on every connect, so objects from an earlier session
            // are not visible through it.
            InitRAMCache();

            if (UseLocalContentDatabase)
            {
                m_contentDatabaseService.DatabaseStateChanged += OnDatabaseStateChanged;
                await LoadDataFromLocalDB(userName, profile);
            }

            // when the event is thrown the first tim (get all containers or similar first time) then dont throw the event also after startupsynchronize
            EventForCurrentLoginThrownOnce = false;

            return true;
        }

        /// <summary>
        /// Compares the server's meta definitions with the local ones and then replaces, asks or
        /// reports. Equal sets change nothing. A replacement happens when the user asked for one,
        /// when the local set is empty, or when auto-replace is on, unless uncommitted changes
        /// exist. For example, zero local definitions against twelve from the server, with nothing
        /// uncommitted, lead to ReplaceMetaDefinitions.
        /// </summary>
        public async Task SetMetaDefinitions(IList<IMetaDefinition> mdefs)
        {
            var localDefinitions = GetMetaDefinitions();
            // While disconnected GetMetaDefinitions returns null, which skips both the equality
            // check and the empty-set case.
            if (localDefinitions != null && AreEqual(localDefinitions, mdefs))
            {
                return;
            }

            // Uncommitted changes block a replacement so they are not wiped by ClearLocalCache. In
            // that case the status reported is Updated.
            if (UserRequestedMetaDefReplacement || (localDefinitions != null && localDefinitions.Count == 0) || mAlwaysReplaceOutdatedMetaDefs == true)
            {
                var hasUncommitted = await HasUncommittedChanges();
                if (hasUncommitted)
                {
                    OnMetaDefinitionsUpdated(this, MetaDefsUpdateStatus.Updated);
                    return;
                }

                await ReplaceMetaDefinitions(mdefs);
                return;
            }

            // Only an undecided setting (null) raises the question; an explicit false goes
            // straight to the Outdated status.
            if (mAlwaysReplaceOutdatedMetaDefs == null)
            {
                LocalMetaDefinitionsOutdated?.Invoke(this, mdefs);
            }
            OnMetaDefinitionsUpdated(this, MetaDefsUpdateStatus.Outdated);

        }

        public void SetAlwaysReplaceOutdatedMetaDefs(bool alwaysUpdate)
        {
            mAlwaysReplaceOutdatedMetaDefs = alwaysUpdate;
        }


        public bool? GetAlwaysReplaceOutdatedMetaDefs()
        {
            return mAlwaysReplaceOutdatedMetaDefs;
        }

        /// <summary>
        /// The steps run in a fixed order. Sync timestamps are reset and the old local data is
        /// cleared first. Then the new definitions go to the factory and the cache, and are saved
        /// to the remounted database, before Imported is reported. The RAM cache must exist, since
        /// it is used without a check.
        /// </summary>
        public async Task ReplaceMetaDefinitions(IList<IMetaDefinition> newMetaDefinitions)
        {

            // Resetting the update timestamps here happens before the data they refer to is
            // cleared.
            SyncManager?.ResetUpdateTimestamps();

            // Clear local db
            await ClearLocalCache();


            if (m_objectFactory != null)
            {
                (m_objectFactory as Classes.ContentFactory.DataServiceObjectFactory).SetMetadefinitions(newMetaDefinitions);
            }

            // ClearLocalCache emptied the meta definition store just before, so only the new set
            // remains.
            m_ramCache.MetaDefinitions.AddNewMetaDefinitions(newMetaDefinitions);

            // The database is mounted again with the stored login and profile before the new
            // definitions are saved into it.
            if (UseLocalContentDatabase)
            {
                await m_contentDatabaseService.MountOrCreateDatabase(LoginName, ProfileName);
                await m_contentDatabaseService.SaveMetadefinitions(newMetaDefinitions);
            }
            OnMetaDefinitionsUpdated(this, MetaDefsUpdateStatus.Imported);
        }


        /// <summary>
        /// Counts uncommitted objects in the database plus changed or created documents in storage.
        /// Without a database the result is false, even if the storage holds changes.
        /// </summary>
        private async Task<bool> HasUncommittedChanges()
        {
            if (UseLocalContentDatabase)
            {
                var changedObjects = await m_contentDatabaseService.LoadUncommittedObjectUIDs();
                // && binds tighter than ||, so the document storage check stands on its own and
                // does not depend on the database list being non-empty.
                return changedObjects != null && changedObjects.Count > 0 || (UseDocumentStorage && (DocumentStorage.GetChangedDocuments().Count > 0 || DocumentStorage.GetCreatedDocuments().Count > 0));
            }
            return false;
        }


        private bool AreEqual(IList<IMetaDefinition> localDefinitions, IList<IMetaDefinition> mdefs)
        {
            return MetaDefinitionComparer.AreEqual(localDefinitions, mdefs);
        }

        // new components may need a new depedency injection and will need to initialize new their values in their own manner
        // 1. initialize and clear the cache
        protected virtual void InitRAMCache()
        {
            // The ContentAdded subscription keeps the uid lists and the classification manager
            // current with every object added to this cache.
            m_ramCache = new RamCache();

            m_ramCache.ContentObjects.ContentAdded += OnContentObjectsAddedToRamCache;

        }

        /// <summary>
        /// Needs an existing cache. After this call, every member that dereferences m_ramCache
        /// without a check throws until the next connect.
        /// </summary>
        protected virtual void DeInitRAMCache()
        {
            ClearRAMCache();
            m_ramCache.ContentObjects.ContentAdded -= OnContentObjectsAddedToRamCache;
            m_ramCache = null;
        }

        /// <summary>
        /// Only the first call per login while connected does anything. It sets Initializing, which
        /// raises InitializationChanged, then queues the background steps. ConnectionEstablished is
        /// raised right away, usually before those steps finish.
        /// </summary>
        protected void OnConnectionEstablished(object sender, SyncMode syncMode)
        {

            if (Connected() && !EventForCurrentLoginThrownOnce)
            {
                EventForCurrentLoginThrownOnce = true;
                Initializing = true;

                // RunAsync takes an Action, so this async lambda runs as async void. The task that
                // Task.Run returns completes at its first await, and nothing waits for the steps
                // inside.
                RunAsync(async () =>
                {
                    try
                    {
                        // In OfflineOnly mode no server request for meta definitions is made. A
                        // failure otherwise is reported as RequestError and the local load still
                        // follows.
                        if (syncMode != SyncMode.OfflineOnly)
                        {

                            await SyncManager.UpdateMetaDefinitions(true);
                        }

                    }
                    catch (Exception e)
                    {
                        OnMetaDefinitionsUpdated(this, MetaDefsUpdateStatus.RequestError, e);
                    }
                    try
                    {
                        if (UseLocalContentDatabase)
                        {
                            await LoadFullDataFromLocalDB();
                        }

                        if (UseDocumentStorage)
                        {
                            await DocumentStorage.CheckForChangedDocuments();
                            await DocumentStorage.CheckForCreatedDocuments();
                        }
                    }
                    catch (Exception)
                    {
                        // A failed local load or document check does not stop initialization.
                    }

                    // Queued only after the local load and the document checks, so OnInitialized
                    // sees the fully loaded cache.
                    RunAsync(() =>

                    {
                        OnInitialized(syncMode);

                    });
                });

                // Subscribers run on the caller's thread while the queued work goes on in
                // parallel.
                ConnectionEstablished?.Invoke(sender);
            }
        }



        /// <summary>
        /// Starts the action on the thread pool without keeping the task, so exceptions from the
        /// action do not reach the caller.
        /// </summary>
        protected virtual void RunAsync(Action action)
        {
            Task.Run(action);
        }

        /// <summary>
        /// On success it stores the current version and, when there is one, the filter hash, so the
        /// next LoadFullDataFromLocalDB does not flag an update again. A toast reports success or
        /// failure in both cases.
        /// </summary>
        protected void OnDatabaseUpgraded(bool success)
        {
            if (success)
            {
                m_contentDatabaseService.SetDatabaseVersion(_254_LazyLoading);
                if (Kernel.Kernel.HierarchyFilter?.FilterHash != null)
                {
                    m_contentDatabaseService.SetFilterPropertiesHash(Kernel.Kernel.HierarchyFilter.FilterHash);
                    Kernel.Kernel.HierarchyFilter?.UpdateDatabaseStatus(m_contentDatabaseService);
                }
                IsDatabaseUpdateNecessary = false;
            }

            Kernel.Kernel.PlatformUtils?.ShowSystemToast(Resources.Database_Upgrade_Title, success ? Resources.Database_Upgrade_Succeeded : Resources.Database_Upgrade_Failed, null, null);

        }

        /// <summary>
        /// Resets the per-login state, deinitializes the kernel managers that OnInitialized
        /// started, and raises Disconnected last, after all of that is done.
        /// </summary>
        private void OnDisconnected(object sender)
        {
            mAlwaysReplaceOutdatedMetaDefs = null;
            if (UseLocalContentDatabase)
            {
                m_contentDatabaseService.DatabaseStateChanged -= OnDatabaseStateChanged;
            }

            EventForCurrentLoginThrownOnce = false;

            Kernel.Kernel.MROManager?.Deinitialize();
            Kernel.Kernel.LockStateManager?.Deinitialize();
            if (Kernel.Kernel.HierarchyFilter != null)
            {
                Kernel.Kernel.HierarchyFilter.Deinitialize();
            }

            if (Disconnected != null)
            {
                // this triggers the closure of all content bound windows like workspaces and outlines etc
                Disconnected(sender);
            }
        }

        /// <summary>
        /// Value in milliseconds (60 seconds) passed to Wait when the database is unmounted during
        /// Disconnect.
        /// </summary>
        public static readonly int DATBASE_TIMEOUT_ON_LOGOUT = 60000;

        /// <summary>
        /// Teardown runs in this order: sync handler, push worker, database, paste manager, RAM
        /// cache, login flag, events. It returns false without doing anything when no connection
        /// exists.
        /// </summary>
        public virtual bool Disconnect()
        {
            // check if connection has been 
            // established at all
            if (Connected())
            {
                DeinitializeSyncHandler();
                DeinitializePushClient();

                if (UseLocalContentDatabase)
                {
                    // Wait with a timeout returns false when the unmount takes longer than that.
                    // Disconnect then goes on without waiting further.
                    m_contentDatabaseService.UnmountDatabase().Wait(DATBASE_TIMEOUT_ON_LOGOUT);
                }

                DeinitializePasteManager();
                DeInitRAMCache();

                m_loggedIn = false;
                OnDisconnected(this);

                return true;
            }
            return false;
        }

        private void DeinitializeSyncHandler()
        {
            if (SyncManager != null)
            {
                SyncManager.Deinitialize();
            }
        }

        private void DeinitializePushClient()
        {
            if (Kernel.Kernel.PushPollingWorker != null)
            {
                Kernel.Kernel.PushPollingWorker.Stop();
            }
        }

        #region access & modify rooting

        #region virtual public used access methods

        /// <summary>
        /// Reports only the login flag; whether a sync manager exists is not checked.
        /// </summary>
        public virtual bool Connected()
        {
            return m_loggedIn;
        }

        #endregion virtual public used access methods

        #region MetaDefs

        /// <summary>
        /// All meta definition status changes go through here so that subscribers always receive a
        /// MetaDefsUpdateArgs.
        /// </summary>
        private void OnMetaDefinitionsUpdated(object sender, MetaDefsUpdateStatus status, Exception error = null)
        {
            MetaDefinitionsUpdated?.Invoke(sender, new MetaDefsUpdateArgs()
            {
                Status = status,
                Error = error
            });

        }

        /// <summary>
        /// Returns null while disconnected instead of an empty list; SetMetaDefinitions depends on
        /// that difference.
        /// </summary>
        public virtual IList<IMetaDefinition> GetMetaDefinitions()
        {
            if (!Connected())
            {
                return null;
            }
            return m_ramCache.MetaDefinitions.GetMetaDefinitions();
        }

        public virtual IMetaDefinition GetMetaDefinition(Guid uid)
        {
            if (!Connected())
            {
                return null;
            }
            return m_ramCache.MetaDefinitions.GetMetaDefinition(uid);
        }

        public virtual IList<IMetaDefinition> GetMetaDefinitions(IClassification classification)
        {
            if (!Connected())
            {
                return null;
            }
            return m_ramCache.MetaDefinitions.GetMetaDefinitions(classification);
        }

        #endregion

        #region get children information for content

        /// <summary>
        /// Resolves each child meta definition uid of metaDef, keeps only those that at least one
        /// of the given classifications defines, and sorts them by DisplayString. For example,
        /// children A, B and C with one classification defining B and C give [B, C]. A null metaDef
        /// gives an empty list, and a null cls keeps every child.
        /// </summary>
        public virtual IList<IMetaDefinition> GetPossibleChildren(IMetaDefinition metaDef, IClassification[] cls = null)
        {
            var mDefs = new List<IMetaDefinition>();
            if (metaDef != null)
            {


                foreach (Guid childMetaDefGuid in metaDef.ChildMetaDefinitions)
                {
                    IMetaDefinition childMetaDef = GetMetaDefinition(childMetaDefGuid);

                    // Filtering applies only when cls is given; an empty array keeps nothing,
                    // since Exists finds no match.
                    if (cls == null ||
                        (cls.ToList()).Exists(c => c.DefinedBy(childMetaDef)))
                    {
                        mDefs.Add(childMetaDef);
                    }
                }
                mDefs = mDefs.OrderBy((x) => x.DisplayString).ToList();
            }

            return mDefs;
        }

        #endregion

        #region access & modify root list

        /// <summary>
        /// Reads the cache's root list directly, so it needs a connection. A null content gives
        /// false without touching the cache.
        /// </summary>
        public virtual bool IsRootObject(IWinXContent content)
        {
            return content!=null &&m_ramCache.UidLists.RootObjects.Contains(content.UID);
        }

        public virtual bool IsInfrastructureObject(IWinXContent content)
        {
            return content != null && m_ramCache.UidLists.InfrastructureObjects.Contains(content.UID);
        }

        /// <summary>
        /// Changes only the in-memory root list. RootListUpdated saves the list and notifies
        /// listeners.
        /// </summary>
        public void ModifyLocalRootList(Guid uid, bool add)
        {
            if (add)
            {
                m_ramCache.UidLists.AddRootObjects(uid);
            }
            else
            {
                m_ramCache.UidLists.RemoveRootObjects(uid);
            }
        }

        public void ModifyLocalInfrastructureList(Guid uid, bool add)
        {
            if (add)
            {
                m_ramCache.UidLists.AddInfrastructureObjects(uid);
            }
            else
            {
                m_ramCache.UidLists.RemoveInfrastructureObjects(uid);
            }
        }

        public virtual IList<IWinXContent> GetRootObjects()
        {
            Task t;
            return GetRootObjects(out t);
        }

        /// <summary>
        /// Returns only the root objects that are already fully loaded. It starts property loading
        /// for all of them and a server update of the root list. The out task lets the caller await
        /// that update. While disconnected it returns null and the task stays null.
        /// </summary>
        public virtual IList<IWinXContent> GetRootObjects(out Task t)
        {
            t = null;
            if (!Connected())
            {
                return null;
            }
            var rootList = GetLocalContentObjects(m_ramCache.UidLists.RootObjects);
            var cached = GetCachedObjects(rootList);

            // Not awaited: roots that are still loading are reported later through ContentChanged.
            LoadOnDemandPropertiesAsync(rootList);

            // Needs a sync manager for the session, which is used here without a null check.
            t = SyncManager.UpdateRootObjects();

            return cached;
        }

        /// <summary>
        /// Copies the uid list before saving, so later changes to the live list do not reach the
        /// saved data. The save is not awaited, and the event carries the number of roots.
        /// </summary>
        public void RootListUpdated()
        {
            // The copy is taken at call time; roots added afterwards are not part of this save or
            // of the count.
            List<Guid> rootListGuids = new List<Guid>(m_ramCache.UidLists.RootObjects);
            if (UseLocalContentDatabase)
            {
                ContentDatabaseService.SaveRootObjectUIDs(rootListGuids);
            }
            int ItemsInList = rootListGuids.Count;
            RootObjectsUpdated?.Invoke(this, ItemsInList);
        }

        /// <summary>
        /// Unlike GetRootObjects, this returns every cached infrastructure object whatever its load
        /// state, while properties load in the background.
        /// </summary>
        public virtual IList<IWinXContent> GetInfrastructureObjects()
        {
            IList<IWinXContent> knownObjects = GetInfrastructureObjectsWithoutLoadingProperties();
            if (knownObjects != null)
            {
                LoadOnDemandPropertiesAsync(knownObjects);
            }

            return knownObjects;
        }

        private IList<IWinXContent> GetInfrastructureObjectsWithoutLoadingProperties()
        {
            if (!Connected())
            {
                return null;
            }
            return GetLocalContentObjects(m_ramCache.UidLists.InfrastructureObjects);
        }

        public void InfrastructureUpdated()
        {
            List<Guid> infrastructureGuids = new List<Guid>(m_ramCache.UidLists.InfrastructureObjects);
            if (UseLocalContentDatabase)
            {
                ContentDatabaseService.SaveInfrastructureObjectUIDs(infrastructureGuids);
            }
            var itemsInList = infrastructureGuids.Count;
            InfrastructureObjectsUpdated?.Invoke(this, itemsInList);
        }

        #endregion

        #region access & modify content tree


        public virtual IList<IWinXContent> GetNextContentLevel(Guid parentUid, Action executeAfterUpdate = null, bool loadOnDemandProperties = true)
        {
            Task t;
            return GetNextContentLevel(parentUid, out t, executeAfterUpdate, loadOnDemandProperties);
        }


        /// <summary>
        /// Takes the children from the cache. Child uids the cache does not hold are loaded from
        /// the database in the background and then reported through ContentChanged. With
        /// loadOnDemandProperties only fully loaded children are returned now. Children from the
        /// external storage are appended at the end.
        /// </summary>
        public virtual IList<IWinXContent> GetLocalChildren(Guid parentUid, bool loadOnDemandProperties = true)
        {
            if (!Connected())
            {
                return null;
            }

            IList<IWinXContent> returnObject;

            List<Guid> unknown;
            var children = m_ramCache.ContentObjects.GetChildContentObjects(parentUid, out unknown);

            // LoadOnDemandChildren is started without being awaited, so the missing children are
            // not in this result.
            if (unknown != null && unknown.Count > 0)
            {
                LoadOnDemandChildren(unknown);
            }

            // With the flag set the result is a filtered copy; without it the list comes straight
            // from the cache.
            if (loadOnDemandProperties)
            {
                returnObject = GetCachedObjects(children);
               
                LoadOnDemandPropertiesAsync(children);
            }
            else
            {
                returnObject = children;
            }

            // The cache can hand back null; an empty list is used instead so that external
            // children can still be appended.
            if (returnObject == null)
            {
                returnObject = new List<IWinXContent>();
            }

            // External children are added in the order the external storage returns them, without
            // any check for duplicates.
            if (m_externalDataStorage != null)
            {
                var external_children = m_externalDataStorage.GetChildContentObjects(parentUid);
                foreach (var child in external_children)
                {
                    returnObject.Add(child);
                }
            }

            return returnObject;
        }

        /// <summary>
        /// Returns the local children and asks the sync manager to update one child level of the
        /// parent. The executeAfterUpdate callback goes to that update, and the out task tracks it.
        /// </summary>
        public virtual IList<IWinXContent> GetNextContentLevel(Guid parentUid, out Task t, Action executeAfterUpdate = null, bool loadOnDemandProperties = true)
        {
            t = null;
            if (!Connected())
            {
                return null;
            }

  
            IList<IWinXContent> returnObject = GetLocalChildren(parentUid, true);


            IWinXContent parent = GetLocalContentObject(parentUid);
            // Arguments (1, 0) request one level below the parent and none above;
            // GetPreviousContentLevel uses (0, 1) for the opposite direction.
            t = SyncManager.Update(parentUid, 1, 0, executeAfterUpdate);

            return returnObject;
        }

        public virtual IList<IWinXContent> GetUncommittedChildren(Guid parentUid)
        {
            return GetUncommittedChildren(parentUid, (IClassification[])null);
        }

        public virtual IList<IWinXContent> GetUncommittedChildren(Guid parentUid, IClassification classification)
        {
            return GetUncommittedChildren(parentUid, new IClassification[] { classification });
        }
        /// <summary>
        /// Filters the cached children by classification and then keeps only new instances that are
        /// not yet committed. It returns null while disconnected.
        /// </summary>
        public virtual IList<IWinXContent> GetUncommittedChildren(Guid parentUid, IClassification[] classifications)
        {
            if (Connected())
            {
                // The as-cast yields null when the cache returns a collection that is not an
                // IList, and the method then returns null.
                var uids = m_ramCache.ContentObjects.GetChildContentObjects(parentUid) as IList<IWinXContent>;
                if (uids != null)
                {
                    uids = ClassificationManager.Filter(uids, classifications);
                    if (uids != null)
                    {
                        // Only objects created locally and not yet committed are kept.
                        uids = uids.Where(x => x.IsNewInstance).ToList();

                    }
                }

                return uids;
            }
            return null;
        }

        /// <summary>
        /// Parents come from the cache at once. With update set, the sync manager is asked for one
        /// parent level, but the caller gets no task to await.
        /// </summary>
        public virtual IList<IWinXContent> GetPreviousContentLevel(Guid childUid, bool update = true)
        {
            if (!Connected())
            {
                return null;
            }
            var parents = m_ramCache.ContentObjects.GetParentContentObjects(childUid);

            if (update)
            {
                SyncManager.Update(childUid, 0, 1);
            }

            return parents;
        }

        public Library.Interfaces.IExternalContentStorage ExternalDataStorage
        {
            get
            {
                return m_externalDataStorage;
            }

            set
            {
                m_externalDataStorage = value;
            }
        }

        #endregion

        #region access content objects
        /// <summary>
        /// Safe to call before connecting and after disconnecting, when it returns null; several
        /// methods rely on that.
        /// </summary>
        public virtual IWinXContent GetLocalContentObject(Guid uid)
        {
            if (m_ramCache != null && m_ramCache.ContentObjects != null)
            {
                return m_ramCache.ContentObjects.GetContentObject(uid);
            }
            return null;
        }

        public virtual IList<IWinXContent> GetLocalContentObjects(ICollection<Guid> guids)
        {
            if (m_ramCache != null && m_ramCache.ContentObjects != null)
            {
                return m_ramCache.ContentObjects.GetContentObjects(guids);
            }

            return null;
        }

        /// <summary>
        /// Includes every cached root whatever its load state and skips root uids the cache does
        /// not hold. Without a cache it gives an empty list, not null.
        /// </summary>
        public virtual ICollection<IWinXContent> GetLocalRootObjects()
        {
            List<IWinXContent> root = new List<IWinXContent>();
            var guids = GetRootUids();
            if (guids != null)
            {
                IWinXContent content;
                foreach (var g in guids)
                {
                    content = GetLocalContentObject(g);
                    if (content != null)
                    {
                        root.Add(content);
                    }
                }
            }
            return root;
        }

        public virtual IWinXContent GetContentObject(Guid uid, bool forceUpdate = false)
        {
            Task t = null;
            var content = GetContentObject(uid, out t, forceUpdate);
            return content;
        }

        /// <summary>
        /// Returns the cached object, or null when it is missing. A missing object, or forceUpdate,
        /// starts a server update of that single object. For example, an uncached uid returns null
        /// together with a task; once the task ends, a second call finds the object.
        /// </summary>
        public virtual IWinXContent GetContentObject(Guid uid, out Task t, bool forceUpdate = false)
        {
            t = null;
            if (!Connected())
            {
                return null;
            }
            IWinXContent content = GetLocalContentObject(uid);

            // Arguments (uid, 0, 0) ask for the object itself, without parents or children.
            if (content == null || forceUpdate)
            {
                t = SyncManager.Update(uid, 0, 0);
            }

            return content;
        }

        /// <summary>
        /// With a classification, its instances are looked up in the cache. Without one, every
        /// cached object is returned, which needs an existing cache.
        /// </summary>
        public virtual IList<IWinXContent> GetContentObjects(ICollectableClassification classification = null)
        {
            IList<IWinXContent> res;
            if (classification != null)
            {
                res = GetLocalContentObjects(classification?.Instances());
            }
            else
            {
                res = m_ramCache.ContentObjects?.AllItems;
            }


            return res;
        }

        /// <summary>
        /// Keeps the objects whose MetaUID is in the list. A null or empty list, or a missing
        /// cache, gives an empty result.
        /// </summary>
        public virtual IList<IWinXContent> GetContentObjects(IList<Guid> metaClassIds)
        {
            var result = new List<IWinXContent>();
            if (m_ramCache != null && metaClassIds != null && metaClassIds.Count > 0)
            {
                result.AddRange(m_ramCache.ContentObjects.AllItems.Where(c => metaClassIds.Contains(c.MetaUID)));
            }
            return result;
        }

        /// <summary>
        /// Loads the given objects from the database with the cached meta definitions, puts them
        /// into the cache, and reports each one through ContentChanged. It needs a local database
        /// and a cache, since both are used without checks.
        /// </summary>
        public async virtual Task LoadOnDemandChildren(IEnumerable<Guid> childUIDs)
        {
            IList<IWinXContent> objects = await m_contentDatabaseService.LoadContentObjects(m_ramCache.MetaDefinitions.GetMetaDefinitions(), childUIDs.ToArray());

            // Objects already cached under the same uid are replaced, so a repeated load does not
            // create duplicates.
            m_ramCache.ContentObjects.AddOrReplaceNewContentObjects(objects);

            foreach (var itm in objects)
            {
                OnContentChanged(itm.UID);
            }
        }
        #endregion
        #endregion

        #region modify content

        /// <summary>
        /// The object's own change notification comes first, then the ContentChanged event.
        /// </summary>
        public virtual void OnContentChanged(Guid uid)
        {
            var changed = GetLocalContentObject(uid);
            if(changed!=null)
            {
                changed.OnContentChanged();
            }

            // A handler that throws stops the handlers after it in the invocation list; the
            // exception is caught here and does not reach the caller.
            if (ContentChanged != null)
            {
                try
                {
                    ContentChanged(this, uid, null);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Combines changed objects, created objects, and the objects behind changed and created
        /// documents, without duplicates, and starts loading their properties. It returns null
        /// while disconnected.
        /// </summary>
        public virtual IList<IWinXContent> GetAllChangedContentObjects()
        {
            if (!Connected())
            {
                return null;
            }

            var newList = GetChangedObjects();

            // Contains keeps an object that is both changed and created from appearing twice.
            foreach (var x in GetNewObjects())
            {
                if (!newList.Contains(x))
                {
                    newList.Add(x);
                }
            }

            if (UseDocumentStorage)
            {
                foreach (var changed in GetLocalContentObjects(this.DocumentStorage.GetChangedDocuments()))
                {
                    if (!newList.Contains(changed))
                    {
                        newList.Add(changed);
                    }
                }

                foreach (var created in GetLocalContentObjects(this.DocumentStorage.GetCreatedDocuments()))
                {
                    if (!newList.Contains(created))
                    {
                        newList.Add(created);
                    }
                }
            }

            LoadOnDemandPropertiesAsync(newList);
            return newList;
        }

        public IList<IWinXContent> GetChangedObjects()
        {
            return GetLocalContentObjects(m_ramCache.UidLists.ChangedObjects);
        }


        public IList<IWinXContent> GetNewObjects()
        {
            return GetLocalContentObjects(m_ramCache.UidLists.CreatedObjects);
        }

        /// <summary>
        /// Updates the cache first, then the database, then tells the object it was saved. With
        /// withEvent, ContentCreated fires only for a new instance that was not cached before;
        /// anything else gets ContentChanged. For example, an object from CreateNewContentObject is
        /// already cached, so saving it raises ContentChanged.
        /// </summary>
        public virtual async Task SaveLocally(IWinXContent content, bool withEvent)
        {
            var result = AddOrReplaceContentObjectToRamCache(content);
            if (UseLocalContentDatabase)
            {
                await m_contentDatabaseService.SaveContentObjects(new List<IWinXContent> { content });
            }
            content.OnContentSaved();

            if (withEvent)
            {
                // The result of the cache update decides the event, so the first save of an
                // already cached new object does not count as a creation.
                if (result && content.IsNewInstance)
                {
                    ContentCreated?.Invoke(this, content.UID);
                }
                else
                {
                    ContentChanged?.Invoke(this, content.UID, null);
                }
            }
        }

        /// <summary>
        /// Same rule for the events as the single-object overload. Here, though, all cache updates
        /// and events happen before a single batched database save.
        /// </summary>
        public virtual async Task SaveLocally(List<IWinXContent> list, bool withEvent)
        {
            foreach (IWinXContent content in list)
            {
                var result = AddOrReplaceContentObjectToRamCache(content);

                content.OnContentSaved();

                if (withEvent)
                {
                    if (result && content.IsNewInstance)
                    {
                        ContentCreated?.Invoke(this, content.UID);
                    }
                    else
                    {
                        ContentChanged?.Invoke(this, content.UID, null);
                    }
                }
            }
            // Listeners have already been told about the changes when this save starts.
            if (UseLocalContentDatabase)
            {
                await m_contentDatabaseService.SaveContentObjects(list);
            }
        }

        /// <summary>
        /// The RAM cache is cleaned only when withEvent is set. Without it, only the database row
        /// is removed and the object stays in the cache.
        /// </summary>
        public virtual async Task DeleteLocally(IWinXContent content, bool withEvent, Guid? successorID = default(Guid?))
        {
            // RemoveFromLocalCache also removes descendants that are left without any parent, not
            // just this object.
            if (withEvent)
            {
                RemoveFromLocalCache(content, withEvent, successorID);
            }

            if (UseLocalContentDatabase)
            {
                await m_contentDatabaseService.RemoveContentObjects(new List<Guid> { content.UID });
            }
        }

        public virtual async Task DeleteLocally(List<IWinXContent> list, bool withEvent)
        {
            if (withEvent)
            {
                foreach (IWinXContent content in list)
                {
                    RemoveFromLocalCache(content, withEvent);
                }
            }
            if (UseLocalContentDatabase)
            {
                var guidList = new List<Guid>((from c in list select c.UID));
                await m_contentDatabaseService.RemoveContentObjects(guidList);
            }
        }

        protected virtual bool ItemIsLocalInstance(IWinXContent item)
        {
            if (item == null)
            {
                return false;
            }
            return item.IsNewInstance;
        }

        /// <summary>
        /// Creates a blank object for the meta definition through the content manager and marks it
        /// as a new instance that exists only in the RAM cache. The owner is added to the object's
        /// parent list, but the owner's own child list is not changed here. The object is cached
        /// and announced with ContentCreated, but not saved until SaveLocally.
        /// </summary>
        public virtual IWinXContent CreateNewContentObject(IMetaDefinition metaDefinition, Guid? ownerUID)
        {
            if (metaDefinition != null && m_contentManager != null)
            {
                var resultObj = m_contentManager.CreateContent(metaDefinition.UID) as IWinXContent;

                if (resultObj != null)
                {
                    resultObj.IsNewInstance = true;
                    // Only the new object's ParentUIDs gets the owner here.
                    if (ownerUID != null)
                    {
                        resultObj.ParentUIDs.Add((Guid)ownerUID);
                    }
                    // set dummy display strings unti to be filled in by outline components
                    string metaDefDisplayString = metaDefinition.DisplayString;
                    // The object gets two display strings: the placeholder name first and the meta
                    // definition's display string second.
                    resultObj.DisplayStrings = new string[] { NEW_OBJECT_NAME, metaDefDisplayString };
                    resultObj.ExistsOnlyInRAMCache = true;

                    // Adding to the cache raises ContentAdded, which puts the uid on the created
                    // list.
                    AddOrReplaceContentObjectToRamCache(resultObj);
                    ContentCreated?.Invoke(this, resultObj.UID);
                }
                return resultObj;
            }
            return null;
        }

        /// <summary>
        /// Applies only to file documents when a document storage exists; anything else gives
        /// false.
        /// </summary>
        public async Task<bool> StartDocumentEditing(IWinXContent documentObject)
        {
            if (IsFileDocumentObject(documentObject) && UseDocumentStorage)
            {
                return await DocumentStorage.CreateCopyForEdit(GetDocumentInfo(documentObject));
            }

            return false;
        }

        public async Task CancelDocumentEditing(IWinXContent documentObject)
        {
            if (IsFileDocumentObject(documentObject) && UseDocumentStorage)
            {
                await DocumentStorage.RemoveCopyForEdit(GetDocumentInfo(documentObject));
            }
        }

        /// <summary>
        /// Uses DocumentStorage without checking it, so it needs a session with a document storage.
        /// </summary>
        public void OnDocumentFileChanged(IWinXContent documentObject)
        {
            DocumentStorage.OnDocumentFileChanged(GetDocumentInfo(documentObject));
        }

        public bool IsDocumentFileChanged(IWinXContent documentObject)
        {
            return DocumentStorage.IsDocumentChanged(GetDocumentInfo(documentObject));
        }

        public async Task<bool> CheckIsDocumentChanged(IWinXContent documentObject)
        {
            return await DocumentStorage.CheckIsDocumentChanged(GetDocumentInfo(documentObject));
        }

        /// <summary>
        /// Text documents are built from their properties. File documents come from the document
        /// storage first and are downloaded through the sync manager when the storage returns null
        /// or forceLoad is set. For example, forceLoad false with no stored copy leads to a
        /// download. Other objects, or a missing storage, give null.
        /// </summary>
        public virtual async Task<byte[]> LoadDocument(Guid documentID, bool forceLoad = false)
        {
            var documentObj = GetLocalContentObject(documentID);
            if (documentObj != null)
            {
                if (IsTextDocumentObject(documentObj))
                {

                    return LoadTextDocument(documentObj);
                }
                else if (IsFileDocumentObject(documentObj) && UseDocumentStorage)
                {
                    DocumentInfo info = GetDocumentInfo(documentObj);
                    var data = await DocumentStorage.LoadDocument(info);

                    // With forceLoad already set the local copy is still read, but its result is
                    // ignored.
                    if (!forceLoad)
                    {
                        forceLoad = data == null;
                        if (!forceLoad)
                        {
                            return data;
                        }
                    }
                    // From here on forceLoad is set, either by the caller or because no local copy
                    // exists.
                    if (forceLoad)
                    {
                        return await SyncManager.DownloadFile(documentID);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The returned bytes are the UTF-8 encoding of the object's text property, not the stored
        /// file. The storage load is started and awaited only so that the encoding runs after it.
        /// The result is null unless the classification yields both a file type and a text, and the
        /// caller is blocked until then.
        /// </summary>
        public virtual byte[] LoadTextDocument(IWinXContent docContentObj)
        {
            byte[] result = null;

            if (IsTextDocumentObject(docContentObj))
            {
                DocumentInfo info = GetDocumentInfo(docContentObj);
                var loadingTask = DocumentStorage.LoadDocument(info);

                // use locally stored proeprties 
                string textContent = null;
                string fileType = null;
                var classification = GetClassificationManager().GetTextDocumentClassification();
                if (classification != null && classification.TryGetFileType(docContentObj, out fileType) && classification.TryGetDocumentText(docContentObj, out textContent))
                {
                    // Wait on the continuation holds the caller until both the storage load and
                    // the encoding have finished, so result is set before it is returned.
                    loadingTask.ContinueWith((continuation)
                        =>
                        {
                        result = Encoding.UTF8.GetBytes(textContent);

                        }).Wait();
                }



            }
            return result;
        }

        /// <summary>
        /// Asks the file document classification whether the object matches; a missing
        /// classification gives false.
        /// </summary>
        protected virtual bool IsFileDocumentObject(IWinXContent docContentObj)
        {
            if (GetClassificationManager() != null)
            {
                var fileDocumentClassification = GetClassificationManager().GetFileDocumentClassification();

                if (fileDocumentClassification != null)
                {
                    return fileDocumentClassification.FullfilledBy(docContentObj);
                }
            }
            return false;
        }

        protected virtual bool IsTextDocumentObject(IWinXContent docContentObj)
        {
            if (GetClassificationManager() != null)
            {
                var textDocumentClassification = GetClassificationManager().GetTextDocumentClassification();
                if (textDocumentClassification != null)
                {
                    return textDocumentClassification.FullfilledBy(docContentObj);
                }
            }
            return false;
        }

        /// <summary>
        /// The offline-available classification takes precedence over the plain file
        /// classification. An object that matches neither gives null.
        /// </summary>
        public virtual DocumentInfo GetDocumentInfo(IWinXContent docContentObj)
        {
            var fileDocumentClassification = GetClassificationManager().GetFileDocumentClassification();
            var offlineAvailableDocumentClassification = GetClassificationManager().GetOfflineAvailableDocumentClassification();


            // An object that fits both classifications gets the document info of the
            // offline-available one.
            if (offlineAvailableDocumentClassification != null && offlineAvailableDocumentClassification.FullfilledBy(docContentObj))
            {
                return offlineAvailableDocumentClassification.GetDocumentInfo(docContentObj);
            }
            else if (fileDocumentClassification != null && fileDocumentClassification.FullfilledBy(docContentObj))
            {
                return fileDocumentClassification.GetDocumentInfo(docContentObj);
            }

            return null;
        }

        #region Redlining

        /// <summary>
        /// Returns at once and works through a chain of continuations. A stored copy is redlined
        /// directly. Without one, and only when online access is allowed, the object is registered
        /// and the document downloaded first. When offline with no stored copy, nothing starts.
        /// </summary>
        protected virtual void StartRedlining(IWinXContent documentObject)
        {
            if (documentObject != null && IsFileDocumentObject(documentObject) && UseDocumentStorage)
            {
                var redliningManager = GetRedLiningManager();

                // The redlining manager decides per object; when it declines, no document is
                // loaded at all.
                if (redliningManager.IsRedliningPossible(documentObject))
                {
                    var info = GetDocumentInfo(documentObject);
                    DocumentStorage.LoadDocument(info).ContinueWith(continuation =>
                    {
                        var data = continuation.Result;
                        // if offline, only redline already committed baseline doc from server
                        if (data == null)
                        {
                            // AccessOnlineSource is false in OfflineOnly mode and during
                            // initialization, so no download is started at those times.
                            if (AccessOnlineSource)
                            {
                                // get document from server
                                redliningManager.RegisterItem(documentObject);
                                SyncManager.DownloadFile(documentObject.UID).ContinueWith(continueAfterDownload =>
                                {
                                    if (continueAfterDownload.Result != null)
                                    {
                                        PerformStartRedlining(documentObject, continueAfterDownload.Result);
                                    }
                                });
                            }
                        }
                        else
                        {
                            PerformStartRedlining(documentObject, data);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Returns true whenever the object is cached, even though the asynchronous start may still
        /// end without redlining.
        /// </summary>
        public virtual bool StartRedlining(Guid documentID)
        {
            var documentObj = GetLocalContentObject(documentID);
            if (documentObj != null)
            {
                StartRedlining(documentObj);
                return true;
            }
            return false;
        }

        /// <summary>
        /// RedliningStarted is raised only when the manager returns a proxy; the event carries the
        /// parent document id, the proxy and the document bytes.
        /// </summary>
        void PerformStartRedlining(IWinXContent documentObject, byte[] data)
        {
            var redliningProxy = GetRedLiningManager().ExecuteRedlining(documentObject, data);
            if (redliningProxy != null)
            {
                OnRedliningStarted(this, new DataProviderStartRedliningResult()
                {
                    ParentDocumentObjectID = documentObject.UID,
                    RedliningDocumentObject = redliningProxy,
                    Result = data
                });
            }
        }

        private void OnRedliningStarted(object sender, DataProviderStartRedliningResult e)
        {
            if (RedliningStarted != null)
            {
                RedliningStarted(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// Returns an empty list, not null, when the cache holds no subtree for the entry point.
        /// </summary>
        public virtual IList<IWinXContent> GetBranchChildTree(Guid entryPoint)
        {
            var tree = m_ramCache.ContentObjects.GetChildTree(entryPoint) ?? new List<IWinXContent>();
            return tree;
        }


        /// <summary>
        /// Reads the stored document only and never downloads. It returns null when the session has
        /// no document storage.
        /// </summary>
        public virtual async Task<byte[]> ReadFile(Guid id)
        {
            var localContent = GetLocalContentObject(id);
            DocumentInfo info = GetDocumentInfo(localContent);
            Task<byte[]> loadingTask = DocumentStorage?.LoadDocument(info);
            return loadingTask != null ? await loadingTask : null;
        }

        /// <summary>
        /// Does nothing when the session has no document storage.
        /// </summary>
        public virtual async Task WriteFile(Guid id, byte[] data)
        {
            var localContent = GetLocalContentObject(id);
            DocumentInfo info = GetDocumentInfo(localContent);
            Task savingTask = DocumentStorage?.SaveDocument(info, data);
            if (savingTask != null)
            {
                await savingTask;
            }
        }
        #endregion

        /// <summary>
        /// Clears the database, the RAM cache contents and the changed document cache, but keeps
        /// the stored documents and the uid list objects.
        /// </summary>
        public virtual async Task PurgeLocalChanges()
        {
            await ClearLocalCache();
        }





        #region private methods 

        /// <summary>
        /// Does nothing without a cache. With a cache, the ContentAdded event follows from the add
        /// and carries the initialLoading flag.
        /// </summary>
        private void AddNewContentObjectsToRamCache(IList<IWinXContent> contents, bool initialLoading = false)
        {
            if (m_ramCache != null)
            {
                m_ramCache.ContentObjects.AddNewContentObjects(contents, initialLoading);
            }
        }

        /// <returns>true if the content object has not been cached before</returns>
        private bool AddOrReplaceContentObjectToRamCache(IWinXContent content)
        {
            // The old entry is read before it is replaced so that relation changes can be
            // detected. For example, old parents [A] against new parents [A, B] trigger
            // OnContentRelationChanged. A first insert triggers nothing and returns true.
            if (m_ramCache != null && content != null)
            {
                var oldContent = m_ramCache.ContentObjects.GetContentObject(content.UID);
                m_ramCache.ContentObjects.AddOrReplaceContentObject(content);

                // Both parent and child lists are compared; a difference in either one counts as a
                // relation change.
                if (oldContent != null && !(DataComparationUtil.CompareList(oldContent.ParentUIDs, content.ParentUIDs) && DataComparationUtil.CompareList(oldContent.ChildUIDs, content.ChildUIDs)))
                {
                    content.OnContentRelationChanged();
                }

                // False means the uid was already cached, or that there was no cache or no content
                // at all.
                return oldContent == null ? true : false;
            }
            return false;
        }

        /// <summary>
        /// Runs for every batch added to the cache. First the objects are registered with the
        /// classification manager, which must be a ClassificationManager, since it is cast.
        /// Registration is skipped during the initial load. Then the created and changed uid lists
        /// are updated and each object is told it was loaded.
        /// </summary>
        protected virtual void OnContentObjectsAddedToRamCache(object sender, IList<IWinXContent> addedContents, bool initialLoading = false)
        {
            ((ClassificationManager)GetClassificationManager()).RegisterContent(addedContents, !initialLoading);
            // content obj handling
            if (addedContents != null)
            {
                foreach (var contObj in addedContents)
                {
                    if (contObj != null)
                    {
                        // A new instance goes on the created list and comes off the changed list,
                        // so a uid sits on at most one of the two.
                        if (contObj.IsNewInstance)
                        {
                            m_ramCache.UidLists.AddCreatedObjects(contObj.UID);
                            m_ramCache.UidLists.RemoveChangedObjects(contObj.UID);
                        }
                        else
                        {
                            m_ramCache.UidLists.RemoveCreatedObjects(contObj.UID);
                            // A committed object is on the changed list only while it still has
                            // uncommitted changes; otherwise it is taken off.
                            if (contObj.HasUncommittedChanges())
                            {
                                m_ramCache.UidLists.AddChangedObjects(contObj.UID);
                            }
                            else
                            {
                                m_ramCache.UidLists.RemoveChangedObjects(contObj.UID);
                            }
                        }

                        // The initialLoading flag reaches each object, so it can tell a startup
                        // load from a later addition.
                        contObj.OnContentLoaded(initialLoading);
                    }
                }
            }
        }

        protected virtual ILiveValueDataProvider CreateLiveValueDataProviderInstance()
        {
            return new LiveValueDataProvider(SessionId);
        }
        #region content actions

        /// <summary>
        /// Created lazily and reused. Unlike the other managers, a null result from the factory
        /// method is not turned into an exception.
        /// </summary>
        public virtual ILiveValueDataProvider GetLiveValueDataProvider()
        {
            if (m_liveValueProvider == null)
            {
                m_liveValueProvider = CreateLiveValueDataProviderInstance();
            }
            return m_liveValueProvider;
        }

        /// <summary>
        /// Detaches content from each cached child. A child left with no parents that is neither a
        /// root nor an infrastructure object is treated as an orphan, and its own children are
        /// checked in turn. For example, deleting P orphans child C whose only parent is P, while a
        /// child with parents P and Q keeps Q and stays. The orphan list must not be null.
        /// </summary>
        private void RemoveFromObjectHierarchy(IWinXContent content, ref List<IWinXContent> orphandChilds)
        {
            if (content != null)
            {
                if (orphandChilds == null)
                    throw new ArgumentNullException("orphand childs collection must not be null");

                var contentUID = content.UID;

                foreach (var childUID in content.ChildUIDs)
                {
                    var childContent = GetLocalContentObject(childUID);
                    if (childContent != null)
                    {
                        childContent.ParentUIDs.Remove(contentUID);

                        // Root and infrastructure objects stay even without parents, since those
                        // lists still reach them.
                        if (childContent.ParentUIDs.Count == 0 &&
                            !m_ramCache.UidLists.RootObjects.Contains(childContent.UID) &&
                            !m_ramCache.UidLists.InfrastructureObjects.Contains(childContent.UID))
                        {
                            orphandChilds.Add(childContent);

                            // Recursion goes depth-first; each orphan's subtree is processed
                            // before the next sibling is examined.
                            RemoveFromObjectHierarchy(childContent, ref orphandChilds);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Each object gets its timestamp reset and is removed from the cache and both uid lists.
        /// Stored documents are deleted in the background, and the database removal is one call
        /// that is not awaited.
        /// </summary>
        private void DeleteContentObjectsFromLocalCache(List<IWinXContent> objectsToDelete)
        {
            if (objectsToDelete != null)
            {
                List<Guid> ids = new List<Guid>();

                foreach (var deleteMe in objectsToDelete)
                {
                    // Resetting the sync timestamp here is applied to each object before it leaves
                    // the cache.
                    SyncManager?.ResetUpdateTimestamp(deleteMe);

                    ids.Add(deleteMe.UID);

                    m_ramCache.ContentObjects.RemoveContentObject(deleteMe.UID);
                    m_ramCache.UidLists.RemoveChangedObjects(deleteMe.UID);
                    m_ramCache.UidLists.RemoveCreatedObjects(deleteMe.UID);

                    try
                    {
                        // Exceptions from the classification check are caught here; those from the
                        // background document deletion stay on the pool task.
                        if (IsFileDocumentObject(deleteMe) && UseDocumentStorage)
                        {
                            RunAsync(() =>
                            {
                                DocumentStorage.DeleteDocument(GetDocumentInfo(deleteMe));
                            });
                        }
                    }
                    catch (Exception)
                    { }
                }

                // One database call covers all the collected uids.
                if (UseLocalContentDatabase)
                {
                    m_contentDatabaseService.RemoveContentObjects(ids.ToArray());
                }
            }
        }


        /// <summary>
        /// Deletes the object together with every descendant left without a parent, then detaches
        /// it from parents and children that remain, and finally marks it deleted.
        /// ContentInvalidated is raised only with withEvent. A null content gives false.
        /// </summary>
        public bool RemoveFromLocalCache(IWinXContent content, bool withEvent = true, Guid? successorID = default(Guid?))
        {
            if (content != null)
            {

                List<IWinXContent> objectsToDelete = new List<IWinXContent>();

                // The recursion fills objectsToDelete with the orphaned descendants.
                RemoveFromObjectHierarchy(content, ref objectsToDelete);

                // The object itself is added after its orphans unless the recursion already added
                // it.
                if (!objectsToDelete.Contains(content))
                {
                    objectsToDelete.Add(content);
                }


                DeleteContentObjectsFromLocalCache(objectsToDelete);

                var ownUid = content.UID;

                // Parents stay in the cache, but each loses this child, gets its sync timestamp
                // reset and is told about the relation change.
                foreach (var parentUid in content.ParentUIDs)
                {
                    var parent = GetLocalContentObject(parentUid);
                    SyncManager?.ResetUpdateTimestamp(parent);
                    parent?.ChildUIDs?.Remove(ownUid);
                    parent?.OnContentRelationChanged();
                }

                content.ParentUIDs.Clear();

                // Orphaned children are already out of the cache by now, so only the children that
                // still have other parents are found and updated here.
                foreach (var childUid in content.ChildUIDs)
                {
                    var child = GetLocalContentObject(childUid);
                    child?.ParentUIDs?.Remove(ownUid);
                    child?.OnContentRelationChanged();
                }
                content.ChildUIDs.Clear();

                content.OnContentDeleted();
                // OnContentDeleted has already been called at this point, and the event carries
                // the successor id given by the caller.
                if (withEvent)
                {
                    OnContentInvalidated(this, content.UID, successorID);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// A new object is deleted locally, with events. A committed object gets its property
        /// values reset and its deleted flag cleared, and any edit copy of its document is dropped
        /// before it is saved again. A null content gives false.
        /// </summary>
        public async Task<bool> RevertLocalChanges(IWinXContent content)
        {
            if (content != null)
            {
                SyncManager?.ResetUpdateTimestamp(content);
                // A new object has no server state to go back to, so reverting it deletes it.
                if (content.IsNewInstance)
                {
                    await DeleteLocally(content, true);
                    return true;
                }
                else
                {
                    // ResetValues runs on every property of the object, not just the changed ones.
                    foreach (var p in content.PropertyValues())
                    {
                        p.ResetValues();
                    }
                    content.IsDeleted = false;

                    var contentList = new List<IWinXContent>();

                    contentList.Add(content);

                    // The edit copy is dropped only when the storage lists this object as a
                    // changed document.
                    if (UseDocumentStorage && DocumentStorage.GetChangedDocuments().Contains(content.UID))
                    {
                        await DocumentStorage.RemoveCopyForEdit(GetDocumentInfo(content));
                    }

                    content.Save();
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// A new object never reached the server, so it is only removed locally. A committed object
        /// is marked deleted, saved and handed to the sync manager for commit. The returned true
        /// does not wait for that commit.
        /// </summary>
        public bool DeleteOnServer(IWinXContent content)
        {
            if (content != null)
            {
                if (content.IsNewInstance)
                {
                    return RemoveFromLocalCache(content);
                }
                else
                {
                    // The deletion is a flag saved like any other change and then committed, so
                    // the object stays in the cache until the server answers.
                    content.IsDeleted = true;
                    content.Save();
                    SyncManager.Commit(new List<IWinXContent> { content }, false);
                    return true;
                }

            }
            return false;
        }


        /// <summary>
        /// A throwing handler is caught, just as in OnContentChanged.
        /// </summary>
        protected virtual void OnContentInvalidated(object sender, Guid uid, Guid? successorId)
        {
            if (ContentInvalidated != null)
            {
                try
                {
                    ContentInvalidated(sender, uid, successorId);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Forwards the database's write-busy state to DatabaseStateChanged subscribers; exceptions
        /// from them are caught.
        /// </summary>
        private void OnDatabaseStateChanged(bool writeBusy)
        {
            // The event field is read once into a local, so a subscriber leaving between the check
            // and the call cannot cause a null invocation.
            var eventHandler = DatabaseStateChanged;
            if (eventHandler != null)
            {
                try
                {
                    eventHandler(writeBusy);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion

        /// <summary>
        /// Passes each infrastructure object through LoadDocument in turn, which downloads a file
        /// document when the storage holds no copy of it.
        /// </summary>
        private async Task DownloadFilesForInfrastructureDocuments()
        {
            if (UseDocumentStorage)
            {
                var infrastructureObjects = GetInfrastructureObjectsWithoutLoadingProperties();
                if (infrastructureObjects != null && infrastructureObjects.Count > 0)
                {
                    foreach (var infrastructureDoc in infrastructureObjects)
                    {
                        // The loaded bytes are not needed here; only the load or download matters.
                        var data = await this.LoadDocument(infrastructureDoc.UID);
                    }
                }
            }
        }
        /// <summary>
        /// Runs after the background load. While connected it starts the kernel services and, when
        /// push is switched on, blocks until the push worker has started. It then clears
        /// Initializing, sets the sync mode and scans infrastructure objects for popups. After the
        /// sync mode is set it announces infrastructure and roots and downloads their documents.
        /// When the database needs an update, it finally upgrades it.
        /// </summary>
        protected void OnInitialized(SyncMode syncMode)
        {

            if (Connected())
            {
                Kernel.Kernel.MROManager?.Initialize(m_contentDatabaseService);
                Kernel.Kernel.LockStateManager?.Initialize();
                Kernel.Kernel.HierarchyFilter?.Initialize(m_contentDatabaseService);
                Kernel.Kernel.UnlockManager?.Initialize(SessionId);
                // Push starts only when ActivatePush holds an explicit true; a missing value
                // counts as off.
                if (Kernel.Kernel.ApplicationSettings != null)
                {
                    var pushSetting = Kernel.Kernel.ApplicationSettings?.CurrentProfile?.PushClientSettings;
                    if (pushSetting != null)
                    {
                        if (pushSetting.ActivatePush.HasValue)
                        {
                            if (pushSetting.ActivatePush.Value)
                            {
                                var pushTokenProvider = Kernel.Kernel.SyncManager.AuthService;

                                if (this.Connected())
                                {
                                    // Wait blocks this pool thread until the push worker has
                                    // started, before Initializing is cleared.
                                    Kernel.Kernel.PushPollingWorker.Start(pushTokenProvider).Wait();
                                }
                            }
                        }
                    }
                }

            }

            // Cleared before the sync mode is set, so AccessOnlineSource allows server downloads
            // in the steps that follow.
            Initializing = false;

            var afterInitializeTasks = new List<Task>();

            if (Connected())
            {
                // The returned task is used below so that the follow-up work waits until the sync
                // mode is in place.
                var setSyncModeTask = SyncManager.SetSyncMode(syncMode);

                // Popups are looked for only among the cached infrastructure objects.
                GetPopUpManager().ScanContentListForPopup(GetLocalContentObjects(m_ramCache.UidLists.InfrastructureObjects));


                // ContinueWith with an async lambda returns a nested task that completes at the
                // lambda's first await. Nothing observes it, so document downloads finish on their
                // own.
                setSyncModeTask.ContinueWith(async (cont) =>
                {
                    InfrastructureAndRootObjectsAvailable?.Invoke(this);
                    // download documents for linked object
                    await DownloadFilesForInfrastructureDocuments();

                    if (Kernel.Kernel.OfflineSyncManager != null && !Kernel.Kernel.OfflineSyncManager.BranchDownloadActivated())
                    {
                        Kernel.Kernel.PlatformUtils.ReleaseExtendedExecution();
                    }
                });

                // The flag comes from LoadFullDataFromLocalDB in the same initialization run.
                if (UseLocalContentDatabase && IsDatabaseUpdateNecessary)
                {

                    IDictionary<Guid, IEnumerable<IProperty>> propsByObjects;


                    // The classification manager marks the properties it needs and returns them
                    // grouped by object uid for the batched update below.
                    GetClassificationManager().MarkClassificationProperties(m_ramCache.ContentObjects.AllItems, out propsByObjects);



                    if (propsByObjects != null && propsByObjects.Count > 0)
                    {
                        Kernel.Kernel.PlatformUtils?.ShowSystemToast(Resources.Database_Upgrade_Title, Resources.Database_Upgrade_Started, null, null);
                        // The result only counts as success when the task ran to completion and
                        // the database reported true.
                        UpdateProperties(propsByObjects).ContinueWith((t) =>
                        {
                            OnDatabaseUpgraded(t.Status == TaskStatus.RanToCompletion && t.Result);
                        });

                    }
                    else
                    {
                        // When no properties need rewriting, the version and filter hash are
                        // stored at once without a toast.
                        m_contentDatabaseService.SetDatabaseVersion(_254_LazyLoading);
                        m_contentDatabaseService.SetFilterPropertiesHash(Kernel.Kernel.HierarchyFilter?.FilterHash);
                        Kernel.Kernel.HierarchyFilter?.UpdateDatabaseStatus(m_contentDatabaseService);
                        IsDatabaseUpdateNecessary = false;
                    }

                }
            }
            else
            {
                // When not connected, only the extended execution is released, and only when no
                // branch download is active.
                if (Kernel.Kernel.OfflineSyncManager != null && !Kernel.Kernel.OfflineSyncManager.BranchDownloadActivated())
                {
                    Kernel.Kernel.PlatformUtils.ReleaseExtendedExecution();
                }
            }
        }

        /// <summary>
        /// Needs a sync manager, which is read without a null check. This stays false during
        /// initialization even when online.
        /// </summary>
        private bool AccessOnlineSource
        {
            get
            {
                return SyncManager.SyncMode != SyncMode.OfflineOnly && !Initializing;
            }
        }

        /// <summary>
        /// Raises InitializationChanged only on a real change, so setting the same value twice
        /// notifies once.
        /// </summary>
        public bool Initializing
        {
            get
            {
                return initializing;
            }
            private set
            {
                if (initializing != value)
                {
                    this.initializing = value;
                    InitializationChanged?.Invoke(this, initializing);
                }
            }
        }

        #endregion

        #region private members

        /// <summary>
        /// Backing field of Initializing; set only through the property so the event fires.
        /// </summary>
        private bool initializing;

        #endregion

        #region IMetaDataPasteManager

        /// <summary>
        /// Needs an existing cache, since it is used without a check.
        /// </summary>
        public int GetCachedContentObjectsCount()
        {
            return m_ramCache.ContentObjects.AllItems.Count;
        }

        #region PasteManager calls
        /// <summary>
        /// Called by Disconnect before the RAM cache is dropped.
        /// </summary>
        public void DeinitializePasteManager()
        {
            m_contentManager?.DeinitializePasteManager();
        }

        /// <summary>
        /// Forwards to the content manager and gives false when there is none.
        /// </summary>
        public bool Copy(Library.PasteParameter param)
        {
            return m_contentManager != null && m_contentManager.Copy(param);
        }

        /// <summary>
        /// Returns a completed false task when there is no content manager, so callers can always
        /// await the result.
        /// </summary>
        public Task<bool> Paste(IWinXContent destinationParent)
        {
            if (m_contentManager != null)
            {
                return m_contentManager.Paste(destinationParent);
            }
            return Task.FromResult(false);

        }
        public bool Paste(IList<IWinXContent> objects, IWinXContent destinationParent)
        {
            return m_contentManager != null && m_contentManager.Paste(objects, destinationParent);
        }

        public bool IsCopyPossible(Library.PasteParameter param)
        {
            return m_contentManager != null && m_contentManager.IsCopyPossible(param);
        }

        public bool IsPastePossible(IWinXContent destinationParent, IList<IWinXContent> branchRoots = null)
        {
            return m_contentManager != null && m_contentManager.IsPastePossible(destinationParent, branchRoots);
        }
        #endregion
        #endregion


    }


}
