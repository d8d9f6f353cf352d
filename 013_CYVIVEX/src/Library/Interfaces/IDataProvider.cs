/*
 * Declares the central content access point, extending IPasteManager. It connects and logs in,
 * serves meta definitions and content objects, and keeps Local-named members apart from ones that
 * can update. It tracks root and infrastructure objects, saves and deletes locally, and handles
 * documents, editing and redlining. It also hands out the classification, redlining, popup and
 * live value managers. Several reads come in pairs, one returning the list directly and one also
 * giving back a Task through an out parameter, and a broad event set reports content, connection,
 * database, initialization and meta definition changes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.LiveValues;
using CYVIVEX.Redlining;
using CYVIVEX.Service.DTO.V211;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Library.Interfaces
{
    public interface IDataProvider : IPasteManager
    {
        string SessionId { get; }

        bool Initializing { get; }
        /// <summary>
        /// Connect has two shapes. This synchronous one takes ISyncHandlerSettings, while the
        /// Task-returning overloads take a profile and SyncMode, and optionally a user name and
        /// password.
        /// </summary>
        bool Connect(ISyncHandlerSettings settings);

        /// <summary>
        /// isTeam defaults to true. The second overload takes one user name and password instead of
        /// a list of CredentialInformation.
        /// </summary>
        LoginResult TryOnlineLogin(IList<CredentialInformation> credentials, bool isTeam = true);
        LoginResult TryOnlineLogin(string userName, string password);

        bool Connected();
        Task<bool> Connect(string profile, SyncMode syncMode);
        Task<bool> Connect(string userName, string profile, string password, SyncMode syncMode);
        bool Disconnect();
        void ClearContentCache();

        /// <summary>
        /// Declared both as a blocking call and as a Task-returning call for the same input.
        /// </summary>
        void LoadOnDemandProperties(IEnumerable<IWinXContent> objects);
        Task LoadOnDemandPropertiesAsync(IEnumerable<IWinXContent> objects);

        IList<IMetaDefinition> GetMetaDefinitions();
        IMetaDefinition GetMetaDefinition(Guid uid);
        IList<IMetaDefinition> GetMetaDefinitions(IClassification classification);
        Task SetMetaDefinitions(IList<IMetaDefinition> mdefs);
        Task ReplaceMetaDefinitions(IList<IMetaDefinition> newMetaDefinitions);
        /// <summary>
        /// The setter takes a bool but the getter returns bool?, so callers must handle a null
        /// result.
        /// </summary>
        void SetAlwaysReplaceOutdatedMetaDefs(bool alwaysUpdate);
        bool? GetAlwaysReplaceOutdatedMetaDefs();
        /// <summary>
        /// The classification array is optional and defaults to null.
        /// </summary>
        IList<IMetaDefinition> GetPossibleChildren(IMetaDefinition metaDef, IClassification[] cls = null);

        IList<IWinXContent> GetRootObjects();
        /// <summary>
        /// The out Task gives the caller the returned list and also something to await for work the
        /// call starts; the plain overload gives no such handle.
        /// </summary>
        IList<IWinXContent> GetRootObjects(out Task t);
        IList<IWinXContent> GetInfrastructureObjects();
        void InfrastructureUpdated();
        bool IsRootObject(IWinXContent content);
        bool IsInfrastructureObject(IWinXContent content);
        void RootListUpdated();

        IList<IWinXContent> GetLocalChildren(Guid parentUid, bool loadOnDemandProperties = true);
        /// <summary>
        /// executeAfterUpdate is an optional callback and loadOnDemandProperties defaults to true;
        /// the out-Task overload adds an awaitable handle to the same call.
        /// </summary>
        IList<IWinXContent> GetNextContentLevel(Guid parentUid, Action executeAfterUpdate = null, bool loadOnDemandProperties = true);
        IList<IWinXContent> GetNextContentLevel(Guid parentUid, out Task t, Action executeAfterUpdate = null, bool loadOnDemandProperties = true);
        IList<IWinXContent> GetPreviousContentLevel(Guid childUid, bool update = true);

        IWinXContent GetLocalContentObject(Guid uid);
        IList<IWinXContent> GetLocalContentObjects(ICollection<Guid> guids);
        ICollection<IWinXContent> GetLocalRootObjects();
        /// <summary>
        /// forceUpdate defaults to false. The out-Task overload follows the same pattern as
        /// GetRootObjects and GetNextContentLevel.
        /// </summary>
        IWinXContent GetContentObject(Guid uid, bool forceUpdate = false);
        IWinXContent GetContentObject(Guid uid, out Task t, bool forceUpdate = false);

        IList<IWinXContent> GetContentObjects(ICollectableClassification classification = null);
        IList<IWinXContent> GetContentObjects(IList<Guid> metaClassIds);
        Task SaveLocally(IWinXContent winXContent, bool fireEvent);
        Task SaveLocally(List<IWinXContent> winXContent, bool fireEvent);
        /// <summary>
        /// Only the single-object overload accepts an optional successorId, as RemoveFromLocalCache
        /// also does; the list overload has none.
        /// </summary>
        Task DeleteLocally(IWinXContent winXContent, bool fireEvent, Guid? successorId = null);
        Task DeleteLocally(List<IWinXContent> winXContent, bool fireEvent);

		/// <summary>
		/// parentDepth and childDepth both default to 0.
		/// </summary>
		IServiceContentLevelDelta GetKnownHierarchy(HierarchyStartingPointBase startPoint, int parentDepth = 0, int childDepth = 0);

        IList<IWinXContent> GetBranchChildTree(Guid startingPoint);
        IList<IWinXContent> GetAllChangedContentObjects();

        IList<IWinXContent> GetChangedObjects();
        IList<IWinXContent> GetNewObjects();
        IWinXContent CreateNewContentObject(IMetaDefinition metaDefinition, Guid? parentUID);

        /// <summary>
        /// forceLoad defaults to false. Document contents are passed as whole byte arrays, both
        /// here and in ReadFile and WriteFile.
        /// </summary>
        Task<byte[]> LoadDocument(Guid documentID, bool forceLoad = false);
        DocumentInfo GetDocumentInfo(IWinXContent win8Content);
        Task<byte[]> ReadFile(Guid id);
        Task WriteFile(Guid id, byte[] data);

        void ModifyLocalRootList(Guid uid, bool add);
        void ModifyLocalInfrastructureList(Guid uid, bool add);

        bool StartRedlining(Guid documentID);

        /// <summary>
        /// This is the only settable storage member; DocumentStorage and ContentDatabase are
        /// get-only.
        /// </summary>
        IExternalContentStorage ExternalDataStorage { get; set; }
        IDocumentStorage DocumentStorage { get; }
        IContentDatabaseService ContentDatabase { get; }

        /// <summary>
        /// Starting an edit reports success as Task&lt;bool&gt;, while cancelling returns a plain
        /// Task.
        /// </summary>
        Task<bool> StartDocumentEditing(IWinXContent documentObject);
        Task CancelDocumentEditing(IWinXContent documentObject);

        void OnContentChanged(Guid uid);
        void OnDocumentFileChanged(IWinXContent documentObject);
        bool IsDocumentFileChanged(IWinXContent documentObject);
        Task<bool> CheckIsDocumentChanged(IWinXContent documentObject);

        IClassificationManager GetClassificationManager();
        IRedLiningManager GetRedLiningManager();
        IPopupObjectManager GetPopUpManager();
        Task PurgeLocalChanges();

        IList<IWinXContent> GetUncommittedChildren(Guid parentUid);
        IList<IWinXContent> GetUncommittedChildren(Guid parentUid, IClassification classification);
        IList<IWinXContent> GetUncommittedChildren(Guid parentUid, IClassification[] classifications);

        ILiveValueDataProvider GetLiveValueDataProvider();

        Task<bool> RevertLocalChanges(IWinXContent content);
        /// <summary>
        /// withEvent defaults to true. RemoveFromLocalCache and DeleteOnServer return bool
        /// synchronously, whereas RevertLocalChanges is awaited.
        /// </summary>
        bool RemoveFromLocalCache(IWinXContent content, bool withEvent = true, Guid? successorId = null);
        bool DeleteOnServer(IWinXContent content);

        /// <summary>
        /// ContentChanged and ContentInvalidated share ContentChangedHandler, so one handler method
        /// can subscribe to both.
        /// </summary>
        event ContentChangedHandler ContentChanged;
        event ContentCreatedHandler ContentCreated;
        event ContentChangedHandler ContentInvalidated;
        event RedliningStartedHandler RedliningStarted;

        event ConnectionEstablishedHandler ConnectionEstablished;
        event DisconnectedHandler Disconnected;

        event DatabaseStateChangedHandler DatabaseStateChanged;

        event InitializationChangedHandler InitializationChanged;

        event MetaDefinitionsUpdatedHandler MetaDefinitionsUpdated;
        event LocalMetaDefinitionsOutdatedHandler LocalMetaDefinitionsOutdated;

        /// <summary>
        /// Both list updates share DataUpdateHandler, while the combined availability signal has
        /// its own handler type.
        /// </summary>
        event DataUpdateHandler InfrastructureObjectsUpdated;
        event DataUpdateHandler RootObjectsUpdated;

        event InfrastructureAndRootObjectsAvailableHandler InfrastructureAndRootObjectsAvailable;

        int GetCachedContentObjectsCount();

        bool UserRequestedMetaDefReplacement { get; set; }
    }
}
