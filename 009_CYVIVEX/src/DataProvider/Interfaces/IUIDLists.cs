/*
 * Tracks four sets of object Guids: changed, created, infrastructure and root. Each set is exposed
 * as a UIDSet with params add and remove methods, and one call clears them all.
 */
namespace CYVIVEX.DataProvider.Interfaces
{
    using System;

    using CYVIVEX.DataProvider.Classes.RamCache;

    public interface IUIDLists
    {
        // ReSharper disable once InconsistentNaming
        UIDSet ChangedObjects { get; }

        /// <summary>
        /// Because the parameter is params, callers can pass any number of Guids, including none.
        /// </summary>
        void AddChangedObjects(params Guid[] uids);

        void RemoveChangedObjects(params Guid[] uids);

        UIDSet CreatedObjects { get; }

        void AddCreatedObjects(params Guid[] uids);

        void RemoveCreatedObjects(params Guid[] uids);

        UIDSet InfrastructureObjects { get; }

        void AddInfrastructureObjects(params Guid[] uids);

        void RemoveInfrastructureObjects(params Guid[] uids);

        UIDSet RootObjects { get; }

        void AddRootObjects(params Guid[] uids);

        void RemoveRootObjects(params Guid[] uids);

        void ClearAllUIDLists();
    }
}
