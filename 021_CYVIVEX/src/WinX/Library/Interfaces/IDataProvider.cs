/*
 * Declares what the WinX client needs from its content data source: connecting and logging in,
 * reading meta definitions and the root, infrastructure and content-level objects, committing
 * changes, handling documents and redlining, and switching the sync mode. Most read calls return
 * an IDataProviderResult rather than content. A few return content directly. The interface also
 * exposes events named for the same kinds of data, so callers can listen as well as ask. Two
 * delegates sit beside it, one for the initialization event and one for the redlining-started
 * event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Service.DTO.V260;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.LiveValues;
using CYVIVEX.WinX.Redlining;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IDataProvider
    {
        /// <summary>
        /// Connect has three forms: this one takes a settings object and returns bool directly,
        /// while the other two take a profile, sync mode and master database name and return
        /// Task&lt;bool&gt;.
        /// </summary>
        bool Connect(ISyncHandlerSettings settings);
        /// <summary>
        /// isTeam defaults to true, so a caller passing only the credential list passes true; the
        /// string overload takes a single user name and password instead.
        /// </summary>
        LoginResult TryOnlineLogin(IList<CredentialInformation> credentials, bool isTeam = true);
        LoginResult TryOnlineLogin(string userName, string password);

        System.Threading.Tasks.Task<bool> Connect(string profile, SyncMode syncMode, string masterDatabaseName);
        /// <summary>
        /// userName, profile and password are all strings, so swapping them compiles; only the
        /// added user name and password set this apart from the profile overload.
        /// </summary>
        System.Threading.Tasks.Task<bool> Connect(string userName, string profile, string password, SyncMode syncMode, string masterDatabaseName);
        bool Disconnect();

        void LoadOnDemandProperties(IEnumerable<IWinXContent> objects);
        System.Threading.Tasks.Task LoadOnDemandPropertiesAsync(IEnumerable<IWinXContent> objects);

        IDataProviderResult GetMetaDefinitions();
        IDataProviderResult GetMetaDefinition(Guid uid);
        /// <summary>
        /// Meta definitions are read all at once, by one Guid, or filtered by an IClassification.
        /// </summary>
        IDataProviderResult GetMetaDefinitions(IClassification classification);

        /// <summary>
        /// Both parameters are optional: callback defaults to null and offlineSync to true, and a
        /// TaskStatusHandler receives a Guid and a TaskStatus.
        /// </summary>
        IDataProviderResult GetRootObjects(TaskStatusHandler callback = null, bool offlineSync = true);

        IDataProviderResult GetInfrastructureObjects();
        bool IsRootObject(IWinXContent content);

        /// <summary>
        /// The callback is optional here too, while the previous-level call takes only the child's
        /// id.
        /// </summary>
        IDataProviderResult GetNextContentLevel(Guid parentUid, TaskStatusHandler callback = null);
        IDataProviderResult GetPreviousContentLevel(Guid childUid);
        /// <summary>
        /// Unlike the other reads, these two return content directly rather than an
        /// IDataProviderResult.
        /// </summary>
        IWinXContent GetLocalContentObject(Guid uid);
        ICollection<IWinXContent> GetLocalRootObjects();

        /// <summary>
        /// forceUpdate defaults to false; GetContentObjects with no argument passes a null
        /// classification.
        /// </summary>
        IDataProviderResult GetContentObject(Guid uid, bool forceUpdate = false);
        IDataProviderResult GetContentObjects(ICollectableClassification classification = null);
        IDataProviderResult GetChangedContentObjects();

        /// <summary>
        /// Both commit calls share one signature and report their outcome only as a bool.
        /// </summary>
        bool CommitChangedContent(IList<IWinXContent> changedContent);
        bool ManualCommitContent(IList<IWinXContent> changedContent);
        /// <summary>
        /// parentUID is nullable and defaults to null, so a new object can be created without a
        /// parent.
        /// </summary>
        IWinXContent CreateNewContentObject(IMetaDefinition metaDefinition, Guid? parentUID = null);

        IDataProviderResult LoadDocument(Guid documentID, bool forceLoad = false);
        IDocumentStorage DocStorage { get; }
        /// <summary>
        /// The new document arrives as raw bytes with its content object and owner id;
        /// UploadChangedDocument returns void, so it reports nothing back to the caller.
        /// </summary>
        bool CommitNewDocument(byte[] data, IWinXContent newContent, Guid ownerID);
        void UploadChangedDocument(byte[] contentData, Guid documentId);

        bool StartRedlining(Guid documentID);
        /// <summary>
        /// Starting an edit reports a bool asynchronously and cancelling returns a plain Task; the
        /// change check exists both as a synchronous bool and as Task&lt;bool&gt;.
        /// </summary>
        Task<bool> StartDocumentEditing(IWinXContent documentObject);
        Task CancelDocumentEditing(IWinXContent documentObject);
        void OnDocumentFileChanged(IWinXContent documentObject);
        bool IsDocumentFileChanged(IWinXContent documentObject);
        Task<bool> CheckIsDocumentChanged(IWinXContent documentObject);

        /// <summary>
        /// userSelected defaults to false; SyncMode also has a public setter, so the mode can
        /// change without SwitchSyncMode, whereas UserSelectedSyncMode is read-only.
        /// </summary>
        bool SwitchSyncMode(SyncMode syncMode, bool userSelected = false);
        SyncMode SyncMode { get; set; }
        SyncMode UserSelectedSyncMode { get; }

        bool DownloadBranch(Guid entryPoint);

        IClassificationManager GetClassificationManager();
        IRedLiningManager GetRedLiningManager();

        IPopupObjectManager GetPopUpManager();

        /// <summary>
        /// The three GetUncommittedChildren overloads filter by nothing, by one IClassification, or
        /// by an array of them.
        /// </summary>
        Task PurgeLocalChanges();
        IDataProviderResult GetUncommittedChildren(Guid parentUid);
        IDataProviderResult GetUncommittedChildren(Guid parentUid, IClassification classification);
        IDataProviderResult GetUncommittedChildren(Guid parentUid, IClassification[] classifications);

        ILiveValueDataProvider GetLiveValueDataProvider();
        /// <summary>
        /// contentToRemove defaults to null.
        /// </summary>
        DataProviderContentResult CombineResults(DataProviderContentResult resultImmediate, DataProviderContentResult resultLoaded, IWinXContent contentToRemove = null);

        /// <summary>
        /// The external storage has a setter, so it can be replaced after the provider exists.
        /// </summary>
        IExternalContentStorage ExternalDataStorage { get; set; }
        void RemoveFromNewFiles(Guid uid, string fileExtension);
        bool Initializing { get; }
        bool RevertLocalChanges(IWinXContent content);
        bool RemoveFromLocalCache(IWinXContent content);
        bool Delete(IWinXContent content);
        /// <summary>
        /// Several events share a delegate: six use DataUpdateHandler, ContentChanged and
        /// ContentInvalidated use ContentChangedHandler, and both branch events use
        /// BranchDownloadedHandler.
        /// </summary>
        event ContentChangedHandler ContentChanged;
        event SyncModeChangedHandler SyncModeChanged;
        event BranchDownloadedHandler BranchDownloadStarted;
        event BranchDownloadedHandler BranchDownloaded;
        event BranchDocumentsDownloadedHandler BranchDocumentsDownloaded;
        event DocumentDownloadedHandler DocumentDownloaded;
        event RedliningStartedHandler RedliningStarted;
        event ContentCreatedHandler ContentCreated;
        event ConnectionEstablishedHandler ConnectionEstablished;
        event DisconnectedHandler Disconnected;
        event DataUpdateHandler InfrastructureUpdated;
        event DataUpdateHandler RootObjectsUpdated;
        event MetaDefinitionsUpdatedHandler MetaDefinitionsUpdated;
        event DataUpdateHandler ContentLevelsUpdated;
        event DataUpdateHandler ContentObjectSubmitted;
        event DataUpdateHandler DocumentUploaded;
        event DataUpdateHandler SynchronisationError;
        event ContentChangedHandler ContentInvalidated;
        event DatabaseStateChangedHandler DatabaseStateChanged;
        event InitializationChangedHandler InitializationChanged;
        event ConnectionAliveStatusChangedHandler ConnectionAliveStatusChanged;
        event TaskStatusHandler TaskStatusChanged;
    }

    /// <summary>
    /// The bool passed to handlers is the isInitializing value.
    /// </summary>
    public delegate void InitializationChangedHandler(object sender, bool isInitializing);

    /// <summary>
    /// Handlers receive an IDataProviderResult instead of an EventArgs object.
    /// </summary>
    public delegate void RedliningStartedHandler(object sender, IDataProviderResult e);
}
