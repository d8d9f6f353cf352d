using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CYVIVEX.WinX.Library.Interfaces
{
    /// <summary>
    /// Settings store keyed by user and key.
    /// </summary>
    public interface ISettingsDBService
    {
        /// <summary>
        /// Creates or mounts the settings storage.
        /// </summary>
        /// <returns>True if the database could be successfully mounted, false otherwise.</returns>
        Task<bool> MountOrCreate(string dbFolder);
        /// <summary>
        /// Unmounts and dismisses settings storage.
        /// </summary>
        /// <returns>True if the database is successsfully unmounted, false otherwise.</returns>
        bool Unmount();
        /// <summary>
        /// Clears all settings from the storage.
        /// </summary>
        bool ClearWholeDatabase();
        /// <summary>
        /// Retrieves all settings from database
        /// </summary>
        /// <returns>A list containing all ISettingsItem</returns>
        IList<ISettingsItem> GetAllSettings();
        /// <summary>
        /// Retrieves all settings for the given username.
        /// </summary>
        /// <returns>A list containing all ISettingsItems for the given user.</returns>
        IList<ISettingsItem> GetSettings(string user);
        /// <summary>
        /// Retrieves a single setting from the database.
        /// </summary>
        ISettingsItem GetSetting(string user, string key);
        /// <summary>
        /// Inserts a ISettingsItem in the database. If the key-value exists it gets updated.
        /// </summary>
        bool InsertSetting(ISettingsItem setting);
    }
}
