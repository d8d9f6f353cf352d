using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Contract;
using CYVIVEX.WinX.Library;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.Mro.PlatformChannel;
using CYVIVEX.WinX.Library.PopUp;

namespace CYVIVEX.WinX.DataProvider
{
    /// <summary>
    /// Interface to the WinX Content
    /// </summary>
    public partial class DataProvider : IDataProvider
    {
        /// <summary>
        /// Loads the offline data.
        /// </summary>
        /// <returns></returns>
        private async Task LoadOfflineData()
        {
            // Loads every stored content object into the RAM cache, then raises initialization,
            // sets up MRO and scans for pop-ups. When the stored version is old, the
            // classification upgrade starts afterwards.
            Debug.WriteLine("Loading offline data...");
            // Calling this without a local content database is a usage error, so it throws instead
            // of returning an empty cache.
            if (UseLocalContentDatabase == false)
                throw new InvalidOperationException(
                    "Loading data from local db failed as there is no database configured !");

            // A missing version (null) counts as outdated. Any version below 254 also needs the
            // upgrade.
            int? databaseVersion = m_contentDatabaseService.GetDatabaseVersion();
            IsDatabaseUpdateNecessary = !databaseVersion.HasValue ||
                                        databaseVersion.Value < _254_LazyLoading;
            // The second argument is true only when no upgrade is pending. With an outdated
            // database, objects load without that option, so the marked properties can be rebuilt
            // afterwards.
            IList<IWinXContent> res =
                await
                    m_contentDatabaseService.LoadAllContentObjects(m_ramCache.MetaDefinitions.GetMetaDefinitions(),
                        !IsDatabaseUpdateNecessary);
            // Objects must be in the RAM cache before InitializationFinished and
            // OnInitializationChanged. Listeners and the pop-up scan read from the cache.
            AddNewContentObjectsToRamCache(res, true);
            m_contentDatabaseService.InitializationFinished();
            // Raise the ContentChanged Event to allow all VM's to update its data
            OnInitializationChanged(false);

            // MROManager may be absent, so initialization is skipped when it is null.
            if (Kernel.Kernel.MROManager != null)
                Kernel.Kernel.MROManager.Initialize(m_contentDatabaseService);


            // Only infrastructure objects are scanned for pop-ups, not the whole cache.
            GetPopUpManager().ScanContentListForPopup(m_ramCache.ContentObjects.GetContentObjects(m_ramCache.UidLists.InfrastructureObjects));

            // This guard always holds here, because the method throws earlier when no local
            // database is configured.
            if (UseLocalContentDatabase)
            {
                    // subscribe to database state changes
                    m_contentDatabaseService.DatabaseStateChanged += OnDatabaseStateChanged;

                // after loading do the necessary database update steps
                if (IsDatabaseUpdateNecessary)
                {
                    // The marking works on the complete cache, so it has to run after
                    // AddNewContentObjectsToRamCache.
                    IDictionary<Guid, IEnumerable<IProperty>> markedProperties;
                    // mark all classification properties for update ! 
                    GetClassificationManager().MarkClassificationProperties(m_ramCache.ContentObjects.AllItems,
                        out markedProperties);

                    // start updating in background 
                    if (markedProperties != null && markedProperties.Count > 0)
                    {
                        // PlatformUtils may be null, and then no toast is shown.
                        if (Kernel.Kernel.PlatformUtils != null)
                            Kernel.Kernel.PlatformUtils.ShowSystemToast(Resources.Database_Upgrade_Title,
                                Resources.Database_Upgrade_Started);
                        //async
                        UpdateProperties(markedProperties).ContinueWith(t =>
                        {
                            // The continuation runs however UpdateProperties ends, but this toast
                            // only appears when the task completed normally. The outer method
                            // does not wait for this task.
                            if (t.IsFaulted || t.IsCanceled)
                            {
                                Debug.WriteLine("Database upgrade did not complete: " + t.Exception);
                                return;
                            }
                            if (Kernel.Kernel.PlatformUtils != null)
                                Kernel.Kernel.PlatformUtils.ShowSystemToast(Resources.Database_Upgrade_Title,
                                    Resources.Database_Upgrade_Succeeded);
                        });
                    }
                    else
                        // tell the kernel that the database version is the newest one.
                        m_contentDatabaseService.SetDatabaseVersion(_254_LazyLoading);



                }
        }
        }

        /// <summary>
        /// Loads the partial data from server.
        /// </summary>
        /// <returns></returns>
        private async Task LoadPartialDataFromServer()
        {
            // Loads only the objects needed at startup: uncommitted document ids, infrastructure
            // objects and root objects. Children come later on demand.
            Debug.WriteLine("Loading initial data...");
            // Same version rule as the offline load: null or below 254 marks the database for
            // update.
            int? databaseVersion = m_contentDatabaseService.GetDatabaseVersion();
            IsDatabaseUpdateNecessary = !databaseVersion.HasValue ||
                                        databaseVersion.Value < _254_LazyLoading;
            List<Guid> uids = new List<Guid>();

            // get all UIDs of uncommitted documents and infrastructure objects.
            IList<Guid> documentUIDs = await m_contentDatabaseService.LoadUncommittedDocumentUIDs();
            // Uncommitted documents are only queued for upload. They are not added to the ids
            // loaded below.
            foreach (var id in documentUIDs)
            {
                m_ramCache.UidLists.AddDocumentsToUpload(id);
            }
            // Infrastructure and root ids go into both the load list and the cache's id lists. An
            // id found in both lists is added to the load list twice.
            IList<Guid> infoObjects = await m_contentDatabaseService.LoadInfrastructureObjectUIDs();
            uids.AddRange(infoObjects);
            foreach (var id in infoObjects)
            {
                m_ramCache.UidLists.AddInfrastructureObjects(id);
            }
            IList<Guid> rootObjects = await m_contentDatabaseService.LoadRootObjectUIDs();
            uids.AddRange(rootObjects);
            foreach (var id in rootObjects)
            {
                m_ramCache.UidLists.AddRootObjects(id);
            }

            // only load the meta data and the infrastruture objects and root objects
            var objects = await m_contentDatabaseService.LoadContentObjects(m_ramCache.MetaDefinitions.GetMetaDefinitions(), uids.ToArray());
            AddNewContentObjectsToRamCache(objects, true);
        }

        /// <summary>
        /// Loads the data from the local db asyncronous.
        /// </summary>
        /// <returns></returns>
        private async Task LoadDataFromLocalDBAsync()
        {
            // Runs the full load on a worker thread. ConfigureAwait(false) means the code after
            // the await does not return to the caller's context.
            await Task.Run(() =>
            {
                LoadFullDataFromLocalDB();
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Loads the children on demand asyncronous.
        /// </summary>
        /// <param name="childUIDs">The child uids.</param>
        /// <returns></returns>
        private async Task LoadChildrenOnDemandAsync(IEnumerable<Guid> childUIDs)
        {
            // This task finishes when the load is done, and its exceptions reach this task.
            await Task.Run(() =>
            {
                return LoadOnDemandChildren(childUIDs);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Loads the children on demand.
        /// </summary>
        /// <param name="childUIDs">The child uids.</param>
        private async Task LoadOnDemandChildren(IEnumerable<Guid> childUIDs)
        {
            // Objects that are already cached get replaced. ContentChanged is raised with LoadData
            // set to false, so listeners only refresh from the result and start no further load.
            var objects = await m_contentDatabaseService.LoadContentObjects(m_ramCache.MetaDefinitions.GetMetaDefinitions(), childUIDs.ToArray());
            m_ramCache.ContentObjects.AddOrReplaceNewContentObjects(objects);
            OnContentChanged(this, new DataProviderContentResult { ContentType = ContentType.Default, LoadData = false, ResultList = objects });
        }

        /// <summary>
        /// Loads the on demand properties.
        /// </summary>
        /// <param name="objects">The objects.</param>
        private async Task LoadOnDemandPropertiesAsync(IEnumerable<IWinXContent> objects)
        {
            await
                Task.Run(
                    () => { LoadOnDemandProperties(objects); })
                    .ConfigureAwait(false);
        }

        /// <summary>
        /// Logins to the server
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns></returns>
        public async Task<bool> LoginAsync(string profile)
        {
            // Passes null for the master database name and uses the current SyncMode.
            return await Connect(profile, SyncMode, null);
        }

        /// <summary>
        /// Logins to the server
        /// </summary>
        /// <param name="syncMode">The sync mode.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="masterDatabaseName">Name of the master database.</param>
        /// <returns></returns>
        public async Task<bool> LoginAsync(string profile, SyncMode syncMode, string masterDatabaseName)
        {
            // Uses the current authenticated user and a null password.
            return await Connect(Kernel.Kernel.AuthenticationManager.CurrentUser, profile, null, syncMode, masterDatabaseName);
        }

        /// <summary>
        /// Logins to the server
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="password">The password.</param>
        /// <param name="syncMode">The sync mode.</param>
        /// <param name="masterDatabaseName">Name of the master database.</param>
        /// <returns></returns>
        public async Task<bool> LoginAsync(string userName, string profile, string password, SyncMode syncMode, string masterDatabaseName)
        {
            // The logout flag is cleared before connecting, so an earlier logout does not affect
            // this attempt.
            m_logoutTriggered = false;
            m_connected = await EstablishConnection(userName, profile, syncMode, masterDatabaseName);

            if (m_connected)
            {
                FinishConnection(false);
                return true;
            }

            // When the connection fails, the sync handler events are detached, so a failed login
            // leaves no subscriptions behind.
            DetachSyncHandlerEvents();
            return false;
        }
    }
}
