/*
 * Key-based settings with generic Restore, TryRestore and Store, plus an explicit PersistSettings.
 * Holds the current profile and a profile list, with async loading and a default profile, and can
 * purge local changes, new files and downloaded documents. Raises property change notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace CYVIVEX.Library.Interfaces
{
    public interface IApplicationSettings : INotifyPropertyChanged
    {
        T Restore<T>(string key);
        T Restore<T>(string key, T defaultValue);
        bool TryRestore<T>(string key, out T value);
        void Store<T>(string key, T value);
        void PersistSettings();

        IProfile CurrentProfile { get; set; }
        IList<IProfileItem> Profiles { get; }

        void PurgeLocalChanges();

        void PurgeNewFiles();

        void PurgeDownloadedDocuments();

        Task<IList<IProfileItem>> LoadProfiles();

        void SetDefaultProfile();
    }
}
