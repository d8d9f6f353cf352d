/*
 * Declares the asynchronous layer that mirrors IDBService. Init takes an IDBService, a data
 * factory and a folder. A database is then mounted or created for a user, a profile and a master
 * database name. Content objects, meta definitions and several lists of UIDs are loaded, saved and
 * removed as tasks. RemainingTasks exposes a count of pending work.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library;

namespace CYVIVEX.WinX.Library.Interfaces
{
    // content database service is the interface of the database between the database service and its storage
    public interface IContentDatabaseService
    {
        /// <summary>
        /// Raised with a flag that tells whether the database is busy writing.
        /// </summary>
        event DatabaseStateChangedHandler DatabaseStateChanged;

        int RemainingTasks { get; }

        void Init(IDBService dbService, IDataFactory factory, string dbFolder);

        /// <summary>
        /// The bool result reports whether mounting or creating the database succeeded, as in
        /// IDBService.MountOrCreate.
        /// </summary>
        Task<bool> MountOrCreateDatabase(string user, string profile, string masterDatabseName);

        Task<bool> UnmountDatabase();

        Task<bool> ClearDatabase();

        int? GetDatabaseVersion();

        void SetDatabaseVersion(int? version);

        Task<IList<IMetaDefinition>> LoadMetadefinitions();

        Task SaveMetadefinitions(IList<IMetaDefinition> metaDefinitions);

        Task LoadOnDemandProperties(IEnumerable<IWinXContent> objects);

        /// <summary>
        /// Takes new properties keyed by content ID; the bool result reports whether the update
        /// succeeded.
        /// </summary>
        Task<bool> UpdateProperties(IDictionary<Guid, IEnumerable<IProperty>> propertiesByContentId);

        /// <summary>
        /// Load the complete list of content objects from the database.
        /// </summary>
        Task<IList<IWinXContent>> LoadAllContentObjects();

        Task<IList<IWinXContent>> LoadContentObjects(IList<IMetaDefinition> metaDefinitions, Guid[] uids);

        /// <summary>
        /// lazyLoading defaults to true, as in IDBService.GetAllContentObjects.
        /// </summary>
        Task<IList<IWinXContent>> LoadAllContentObjects(IList<IMetaDefinition> metaDefinitions, bool lazyLoading = true);

        Task SaveContentObjects(IList<IWinXContent> content);

        Task RemoveContentObjects(IList<Guid> objectUIDsToDelete);

        /// <summary>
        /// The root, infrastructure, uncommitted document and out-of-sync UID lists each have load,
        /// save and remove members, but uncommitted object UIDs can only be loaded.
        /// </summary>
        Task<IList<Guid>> LoadInfrastructureObjectUIDs();

        Task SaveInfrastructureObjectUIDs(IList<Guid> uids);

        Task RemoveInfrastructureObjectUIDs(IList<Guid> uids);

        Task<IList<Guid>> LoadRootObjectUIDs();

        Task SaveRootObjectUIDs(IList<Guid> uids);

        Task RemoveRootObjectUIDs(IList<Guid> uids);

        Task<IList<Guid>> LoadUncommittedObjectUIDs();

        Task<IList<Guid>> LoadUncommittedDocumentUIDs();

        Task SaveUncommittedDocumentUIDs(IList<Guid> uids);

        Task RemoveUncommittedDocumentUIDs(IList<Guid> uids);

        Task<IList<Guid>> LoadOutOfSyncObjectUIDs();

        Task SaveOutOfSyncObjectUIDs(IList<Guid> uids);

        Task RemoveOutOfSyncObjectUIDs(IList<Guid> uids);

        void InitializationFinished();
    }
}
