/*
 * Declares the synchronous storage contract beneath a content database. Init receives an
 * IDataFactory and a folder, and MountOrCreate opens a database per user and profile. The
 * remaining members read, insert and delete content objects, meta definitions, properties and the
 * root, infrastructure and out-of-sync Guid lists. Unmount, ClearWholeDatabase and
 * UpdateProperties report their outcome as bool, and the database version and filter hash are
 * nullable ints.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Content;

namespace CYVIVEX.Library.Interfaces
{
    public interface IDBService
    {
        void Init(IDataFactory factory, string dbFolder);
        /// <summary>
        /// This is the only member that returns a Task; every other member here completes
        /// synchronously.
        /// </summary>
        Task<bool> MountOrCreate(string user, string profile);
        bool Unmount();
        bool ClearWholeDatabase();

        int? GetDatabaseVersion();
        void SetDatabaseVersion(int? version);

        int? GetFilterPropertiesHash();
        void SetFilterPropertiesHash(int? hash);

        IList<IMetaDefinition> GetMetaDefinitions();
        void InsertMetaDefinitions(IList<IMetaDefinition> metaDefinitions);

        void LoadOnDemandProperties(IEnumerable<IWinXContent> objects);
        bool UpdateProperties(IDictionary<Guid, IEnumerable<IProperty>> propertiesByContentId);

        IList<IWinXContent> GetContentObjects(IList<IMetaDefinition> metaDefinitions, Guid[] guids);
        /// <summary>
        /// Only this full load accepts an ITaskCanceller, which defaults to null, so a load over
        /// all objects can be stopped part way; lazyLoading defaults to true.
        /// </summary>
        IList<IWinXContent> GetAllContentObjects(IList<IMetaDefinition> metaDefinitions, bool lazyLoading = true, ITaskCanceller canceller = null);
        void InsertContentObjects(IList<IWinXContent> contents);
        void RemoveContentObjects(IList<Guid> objectUIDsToDelete);

        IList<Guid> GetRootObjectUIDs();
        void InsertRootObjectUIDs(IList<Guid> rootUIDs);
        void DeleteRootObjectUIDs(IList<Guid> rootUIDs);

        IList<Guid> GetInfrastructureObjectUIDs();
        void InsertInfrastructureObjectUIDs(IList<Guid> infrastructureUIDs);
        void DeleteInfrastructureObjectUIDs(IList<Guid> infrastructureUIDs);

        IList<Guid> GetUncommittedObjectUids();

        IList<Guid> GetOutOfSyncObjectUIDs();
        void InsertOutOfSyncObjectUIDs(IList<Guid> outOfSyncUIDs);
        void DeleteOutOfSyncObjectUIDs(IList<Guid> outOfSyncUIDs);

        ISet<Guid> FindByDisplayString(string subString);
        ISet<Guid> FindByMetaPropertyDescription(string subString);
        ISet<PropertyKey> FindByPropertyDisplayString(string subString);
    }
}
