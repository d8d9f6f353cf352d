/*
 * Acts as a process-wide static registry through which the rest of the program reaches its
 * services. Data providers, sync managers and document storages are kept per session: an instance
 * whose SessionId is null fills a single default slot, and any other goes into a dictionary keyed
 * by that id, which the matching Get methods read. The classification manager is not stored but
 * fetched from the requested session's data provider. The other services are plain settable
 * properties that stay null until assigned, except FileUtils and LogConfig, which get defaults in
 * the static constructor.
 */
using PCLStorage;
using System.Collections.Generic;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.File;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Kernel.Scanning;
using CYVIVEX.Kernel.Search;
using CYVIVEX.Kernel.Utils;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Interfaces.Utils;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.Kernel
{
    public static class Kernel
    {
        private static IDataProvider defaultProvider = null;
        private static Dictionary<string, IDataProvider> providerDictionary = new Dictionary<string, IDataProvider>();

        private static ISyncManager defaultSyncManager = null;
        private static Dictionary<string, ISyncManager> syncManagerDictionary = new Dictionary<string, ISyncManager>();

        private static IDocumentStorage defaultDocStorage = null;
        private static Dictionary<string, IDocumentStorage> docStorageDictionary = new Dictionary<string, IDocumentStorage>();

        /// <summary>
        /// Runs once before the class is first used, so FileUtils and LogConfig already hold
        /// default implementations; assigning the properties later replaces them.
        /// </summary>
        static Kernel()
        {
            if (FileUtils == null)
                FileUtils = new FileUtils();
            if (LogConfig == null)
                LogConfig = new LogConfig() ;
        }


        public static IFileUtils FileUtils { get; set; }

        public static ILogConfig LogConfig { get; set; }

        public static IOfflineSyncManager OfflineSyncManager { get; set; }

        public static IAuthenticationManager AuthenticationManager { get; set; }

        /// <summary>
        /// The get and set sides need not touch the same slot: assigning a provider whose SessionId
        /// is "A" registers it under "A", and reading DataProvider afterwards still returns the
        /// default provider.
        /// </summary>
        public static IDataProvider DataProvider
        {
            get { return GetDataProvider(null); }
            set { SetDataProvider(value); }
        }

        public static IDataProvider GetDataProvider(string sessionId)
        {
            // A null id selects the default slot; an id with no registered provider returns null
            // rather than throwing.
            if (sessionId == null)
                return defaultProvider;
            else
            {
                IDataProvider provider;
                if (!providerDictionary.TryGetValue(sessionId, out provider))
                    return null;
                return provider;
            }
        }

        public static void SetDataProvider(IDataProvider p)
        {
            // SessionId is read from the argument, so a null argument throws
            // NullReferenceException. A second provider under an id already present makes
            // Dictionary.Add throw ArgumentException, while a second default simply overwrites the
            // first.
            string key = p.SessionId;
            if(key == null)
                defaultProvider = p;
            else providerDictionary.Add(key, p);
        }

        public static ISyncManager SyncManager
        {
            get { return GetSyncManager(null); }
            set { SetSyncManager(value); }
        }

        public static ISyncManager GetSyncManager(string sessionId)
        {
            if (sessionId == null)
                return defaultSyncManager;
            else
            {
                ISyncManager syncManager;
                if (!syncManagerDictionary.TryGetValue(sessionId, out syncManager))
                    return null;
                return syncManager;
            }
        }

        /// <summary>
        /// Same rule as SetDataProvider: a null id overwrites the default, and a repeated id
        /// throws.
        /// </summary>
        public static void SetSyncManager(ISyncManager p)
        {
            string key = p.SessionId;
            if (key == null)
                defaultSyncManager = p;
            else syncManagerDictionary.Add(key, p);
        }

        public static IClassificationManager ClassificationManager
        {
            get { return GetClassificationManager(null); }
        }

        /// <summary>
        /// Returns null when the session has no data provider; otherwise each call asks that
        /// provider again.
        /// </summary>
        public static IClassificationManager GetClassificationManager(string sessionId)
        {
            var provider = GetDataProvider(sessionId);
            if(provider != null)
                return provider.GetClassificationManager();

            return null;
        }

        public static IPushPollingWorker PushPollingWorker { get; set; }

        public static IPOIGroupManager POIGroupManager { get; set; }

        public static IMROManager MROManager { get; set; }

        public static IHierarchyFilterManager HierarchyFilter { get; set; }

        public static IHierarchyFilterComposer HierarchyFilterComposer { get; set; }

        public static IUnlockManager UnlockManager { get; set; }

        public static ILockStateManager LockStateManager { get; set; }

        public static IVisibilityStateManager VisibilityStateManager { get; set; }

        public static IOfflineQueryManager OfflineQueryManager { get; set; }

        public static IMassEditManager MassEditManager { get; set; }

        public static IHashUtils HashUtils { get; set; }

        public static IPlatformUtils PlatformUtils { get; set; }

        public static IContentLinkManager ContentLinkManager { get; set; }

        public static IDocumentStorage DocumentStorage
        {
            get { return GetDocumentStorage(null); }
            set { SetDocumentStorage(value); }
        }

        public static ILocalStorage LocalStorage { get; set; }

        public static IDocumentStorage GetDocumentStorage(string sessionId)
        {
            if (sessionId == null)
                return defaultDocStorage;
            else
            {
                IDocumentStorage storage;
                if (!docStorageDictionary.TryGetValue(sessionId, out storage))
                    return null;
                return storage;
            }
        }

        /// <summary>
        /// Same registration rule as the other setters: the default slot on a null id,
        /// ArgumentException on a repeated id.
        /// </summary>
        public static void SetDocumentStorage(IDocumentStorage p)
        {
            string key = p.SessionId;
            if (key == null)
                defaultDocStorage = p;
            else docStorageDictionary.Add(key, p);
        }

        public static IApplicationSettings ApplicationSettings { get; set; }

        public static ISupportClient SupportClient { get; set; }

        public static ISearchManager SearchManager { get; set; }

        public static IScanResultHandler ScanResultHandler { get; set; }

        public static IGeoInfoUtilizer GeoInfoUtilizer { get; set; }

        public static IReportUtils ReportUtils { get; set; }

        public static IPopupDispatcher PopupDispatcher { get; set; }
    }
}
