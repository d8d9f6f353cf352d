/*
 * Declares the manager for filtering the content hierarchy. It is initialized with a content
 * database service and holds a current profile by name. It registers subscribers to update,
 * applies or removes filters with an optional maximum level, and reports availability, readiness
 * and a nullable FilterHash.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CYVIVEX.Library.Classes;

namespace CYVIVEX.Library.Interfaces
{
    public interface IHierarchyFilterManager
    {
        void Initialize(IContentDatabaseService dbService);

        void Deinitialize();

        bool FiltersAvailable { get; }

        bool Filter(IWinXContent content);

        IEnumerable<string> PredefinedPropertyNames { get; }

        void Subscribe(IHierarchyFilterSubscriber subscriber);

        void ApplyFilter(int? maxLevel = null);

        void RemoveFilter();

        int? FilterHash { get; }

        bool FiltersReadyToApply { get; }

        bool FiltersApplied { get; }

        /// <summary>
        /// FilterHash has the same int? type as IContentDatabaseService's filter properties hash;
        /// this check and UpdateDatabaseStatus both receive that service.
        /// </summary>
        Task<bool> DatabaseUpdateNecessary(IContentDatabaseService dbService);

        void UpdateDatabaseStatus(IContentDatabaseService dbService);

        void SetCurrentProfile(string profileName);

        string GetCurrentProfile();

        void UpdateSubscriber(bool force = false);

        Task<bool> ComposeFilterProfile();
        bool FiltersActivated();

        void StorePreset();
    }
}
