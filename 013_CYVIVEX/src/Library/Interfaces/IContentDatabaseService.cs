/*
 * Declares an asynchronous content database layer. Init is handed an IDBService, an IDataFactory
 * and a folder. MountOrCreateDatabase and UnmountDatabase take a database per user and profile.
 * Most members match an IDBService member but return Tasks, and the layer adds RemainingTasks and
 * a DatabaseStateChanged event. Besides content objects, properties and meta definitions, it keeps
 * separate Guid lists for infrastructure, root and out-of-sync objects, and it offers substring
 * searches over display strings and descriptions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Content;


namespace CYVIVEX.Library.Interfaces
{
    public interface IContentDatabaseService
    {
        event DatabaseStateChangedHandler DatabaseStateChanged;

        int RemainingTasks { get; }

        void Init(IDBService dbService, IDataFactory factory, string dbFolder);
        Task<bool> MountOrCreateDatabase(string user, string profile);
        Task<bool> UnmountDatabase();
        Task<bool> ClearDatabase();
        Task<int?> GetDatabaseVersion();
        Task<int?> GetFilterPropertiesHash();
        Task SetDatabaseVersion(int? version);
        Task SetFilterPropertiesHash(int? hash);
        Task<IList<IMetaDefinition>> LoadMetadefinitions();
        Task SaveMetadefinitions(IList<IMetaDefinition> metaDefinitions);
        Task LoadOnDemandProperties(IEnumerable<IWinXContent> objects);
        Task<bool> UpdateProperties(IDictionary<Guid, IEnumerable<IProperty>> propertiesByContentId);
        Task<IList<IWinXContent>> LoadContentObjects(IList<IMetaDefinition> metaDefinitions, Guid[] uids);
        /// <summary>
        /// lazyLoading defaults to true, as in IDBService.GetAllContentObjects, but this signature
        /// has no ITaskCanceller parameter.
        /// </summary>
        Task<IList<IWinXContent>> LoadAllContentObjects(IList<IMetaDefinition> metaDefinitions, bool lazyLoading = true);
        Task SaveContentObjects(IList<IWinXContent> content);
        Task RemoveContentObjects(IList<Guid> objectUIDsToDelete);
		Task<IList<Guid>> LoadInfrastructureObjectUIDs();
        Task SaveInfrastructureObjectUIDs(IList<Guid> uids);
        Task RemoveInfrastructureObjectUIDs(IList<Guid> uids);
        Task<IList<Guid>> LoadRootObjectUIDs();
        Task SaveRootObjectUIDs(IList<Guid> uids);
        Task RemoveRootObjectUIDs(IList<Guid> uids);
        /// <summary>
        /// Uncommitted UIDs can only be loaded here; no save or remove member is declared for them.
        /// </summary>
        Task<IList<Guid>> LoadUncommittedObjectUIDs();
        Task<IList<Guid>> LoadOutOfSyncObjectUIDs();
        Task SaveOutOfSyncObjectUIDs(IList<Guid> uids);
        Task RemoveOutOfSyncObjectUIDs(IList<Guid> uids);
        Task<ISet<Guid>> FindByDisplayString(string subString);
        Task<ISet<Guid>> FindByMetaPropertyDescription(string subString);
        Task<ISet<PropertyKey>> FindByPropertyDisplayString(string subString);
    }
}
