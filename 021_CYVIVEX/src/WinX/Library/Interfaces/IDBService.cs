/*
 * Declares the synchronous database store that IContentDatabaseService receives in Init. It is set
 * up with a data factory and a folder, and mounts or creates a database for a user, a profile and
 * a master database name. It reads and writes the database version, meta definitions, content
 * objects and UID lists for root, infrastructure, uncommitted and out-of-sync objects.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IDBService
    {
        void Init(IDataFactory factory, string dbFolder);

        /// <summary>
        /// Only mounting is asynchronous here; every other member returns its result directly.
        /// </summary>
        Task<bool> MountOrCreate(string user, string profile, string masterDatabseName);

        bool Unmount();

        bool ClearWholeDatabase();

        int? GetDatabaseVersion();

        void SetDatabaseVersion(int? version);

        IList<IMetaDefinition> GetMetaDefinitions();

        void InsertMetaDefinitions(IList<IMetaDefinition> metaDefinitions);

        void LoadOnDemandProperties(IEnumerable<IWinXContent> objects);

        /// <summary>
        /// The bool result reports whether the properties, keyed by content ID, were updated.
        /// </summary>
        bool UpdateProperties(IDictionary<Guid, IEnumerable<IProperty>> propertiesByContentId);

        IList<IWinXContent> GetAllContentObjects();

        /// <summary>
        /// The overload without meta definitions takes no arguments; this one defaults lazyLoading
        /// to true.
        /// </summary>
        IList<IWinXContent> GetAllContentObjects(IList<IMetaDefinition> metaDefinitions, bool lazyLoading = true);

        IList<IWinXContent> GetContentObjects(IList<IMetaDefinition> metaDefinitions, Guid[] guids);

        void InsertContentObjects(IList<IWinXContent> contents);

        void RemoveContentObjects(IList<Guid> objectUIDsToDelete);

        IList<Guid> GetRootObjectUIDs();

        void InsertRootObjectUIDs(IList<Guid> rootUIDs);

        void DeleteRootObjectUIDs(IList<Guid> rootUIDs);

        IList<Guid> GetInfrastructureObjectUIDs();

        void InsertInfrastructureObjectUIDs(IList<Guid> infrastructureUIDs);

        void DeleteInfrastructureObjectUIDs(IList<Guid> infrastructureUIDs);

        /// <summary>
        /// Uncommitted object UIDs can only be read, while uncommitted document UIDs can also be
        /// inserted and deleted.
        /// </summary>
        IList<Guid> GetUncommittedObjectUids();

        IList<Guid> GetUncommittedDocumentUIDs();

        void InsertUncommittedDocumentUIDs(IList<Guid> uncommittedDocumentUIDs);

        void DeleteUncommittedDocumentUIDs(IList<Guid> uncommittedDocumentUIDs);

        IList<Guid> GetOutOfSyncObjectUIDs();

        void InsertOutOfSyncObjectUIDs(IList<Guid> outOfSyncUIDs);

        void DeleteOutOfSyncObjectUIDs(IList<Guid> outOfSyncUIDs);
    }
}
