/*
 * Declares the application settings store: typed values kept by key and persisted on request, a
 * current profile among the known profiles, and purging of local changes, new files and downloaded
 * documents.
 */
using System.Collections.Generic;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IApplicationSettings
    {
        T Restore<T>(string key);
        T Restore<T>(string key, T defaultValue);
        bool TryRestore<T>(string key, out T value);

        void Store<T>(string key, T value);
        void PersistSettings();

        IProfile CurrentProfile { get; set; }
        IList<IProfile> Profiles { get; }

        void PurgeLocalChanges();
        void PurgeNewFiles();
        void PurgeDownloadedDocuments();
        void SetDefaultProfile();
    }
}
