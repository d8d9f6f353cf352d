/*
 * Central sync interface: content objects reach it through IWinXContent.SyncManager, and it
 * exposes the data provider and the authentication service it works with. Callers initialize it
 * with sync handler settings and a data factory, log in, then start asynchronous work: commits,
 * child creation, hierarchy updates, refreshes of infrastructure, root objects, meta definitions
 * and live values, file transfers and branch downloads. TaskCount reports pending tasks, and
 * execution can be started, stopped or cleared. Sync timestamps are kept per content ID and depth
 * pair. Mode, busy state, connection and download progress reach listeners through events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.LiveValues;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Library.Interfaces
{
    public delegate void SyncModeChangedHandler(object sender, SyncMode syncMode);
    public delegate void SyncStatusChangedEventHandler(bool busy);

    public interface ISyncManager
    {
        event SyncModeChangedHandler SyncModeChanged;
        event SyncStatusChangedEventHandler SyncStateChanged;
        event ConnectionErrorThresholdExceededEventHandler ConnectionErrorThresholdExceeded;
        event ConnectionReestablishedEventHandler ConnectionReestablished;
        event ConnectionLostEventHandler ConnectionLost;        
        event GetLiveValuesTaskCompletedEventHandler GetLiveValuesTaskCompleted;
        event DocumentDownloadedHandler DocumentDownloaded;
        event BranchDownloadedHandler BranchDownloadStarted;
        event BranchDownloadedHandler BranchDownloaded;
        event BranchDocumentsDownloadedHandler BranchDocumentsDownloaded;

        /// <summary>
        /// Task-returning way to change the mode, next to the SyncMode property setter.
        /// </summary>
        Task SetSyncMode(SyncMode value);
        SyncMode SyncMode { get; set; }
        int TaskCount { get; }
        string SessionId { get; }

        void Initialize(ISyncHandlerSettings settings, IDataFactory factory, bool suspendOnOffline = true);
        void Deinitialize();
        LoginResult Login(IList<CredentialInformation> credentials, bool isTeam);

        /// <summary>
        /// Three Commit overloads take one content object, a list of UIDs or a list of content
        /// objects; force defaults to false in each.
        /// </summary>
        Task Commit(IWinXContent changedContent, bool force = false);
        Task Commit(List<Guid> changed, bool force = false);

        Task Commit(IList<IWinXContent> changedContent, bool force = false);
        Task CreateChild(Guid contentId, Guid parentId, bool force = false);

        /// <summary>
        /// Like CreateChild, but its task yields a nullable Guid.
        /// </summary>
        Task<Guid?> CreateChildAndGetNewId(Guid contentId, Guid parentId, bool force = false);
        /// <summary>
        /// By default it covers one level of children and no parents; executeAfterUpdate is
        /// optional and ignoreExpiry defaults to false, as in the other update methods.
        /// </summary>
        Task Update(Guid contentId, int childrenDepth = 1, int parentDepth = 0, Action executeAfterUpdate = null, bool ignoreExpiry = false);
        Task UpdateInfrastructure(bool ignoreExpiry = false);

        Task UpdateRootObjects(bool ignoreExpiry = false);
        Task UploadFile(Guid documentId);
        Task<byte[]> DownloadFile(Guid documentId);

        /// <summary>
        /// Fetches live values and stores them in memory for later access
        /// </summary>
        /// <param name="keys">Data point samples are fetched for</param>
        Task UpdateLiveValues(IList<ILiveValueKey> keys);

        Task UpdateMetaDefinitions(bool ignoreExpiry = false);
                
        /// <summary>
        /// Updates all complete MRO  branches (starting at projects) on office PC
        /// </summary>
        /// <param name="startingPoint">(optional) limittation of downloaded branches to a given starting point</param>
        /// <param name="outdatedMinutes">minutes after which local data is considered outdated. Null to restore default value</param>
        /// <returns></returns>
        Task DownloadBranch(Guid? startingPoint = null, double? outdatedMinutes = null);

        /// <summary>
        /// Start, stop and clear act on the task list; unlike the data provider's ClearTaskList,
        /// this clear returns no count of unfinished tasks.
        /// </summary>
        void StartTaskExecution();
                
        void StopTaskExecution();
        
        void ClearTaskList();

        /// <summary>
        /// Resets the timestamp of one content object; ResetUpdateTimestamps resets them all.
        /// </summary>
        void ResetUpdateTimestamp(IWinXContent content);

        void ResetUpdateTimestamps();

        /// <summary>
        /// Uses the same key as UpdateSyncTimestamp: content ID, child depth and parent depth, with
        /// defaults 1 and 0 as in Update. A check only matches a stamp written with the same
        /// depths, so Update(id) followed by IsSyncOutdated(id, 2) looks up a different pair.
        /// </summary>
        bool IsSyncOutdated(Guid contentId, int childDepth = 1, int parentDepth = 0);

        void UpdateSyncTimestamp(Guid contentId, int childDepth = 1, int parentDepth = 0);
        
        IDataProvider DataProvider { get; }
        IAuthenticationServiceSyncHandler AuthService { get; }
    }

    /// <summary>
    /// Initializing and Uninitialized use negative values; Undefined is 0, the default value of an
    /// unset field of this type.
    /// </summary>
    public enum TaskExecutionState
    { 
        Undefined = 0,
        Initializing = -1,
        Running = 1,
        Stopped = 2,
        Uninitialized = -2,

        /// <summary>
        /// Executing is an alias with the same value as Running, so code cannot tell the two apart
        /// and ToString of 1 yields only one of the two names.
        /// </summary>
        Executing = Running
    }
}
