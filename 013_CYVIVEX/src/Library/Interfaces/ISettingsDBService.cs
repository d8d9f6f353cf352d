/*
 * Settings database keyed by user and key: mount it in a folder or create it there, read all
 * settings, those of one user or a single entry, insert entries, clear everything, or unmount.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYVIVEX.Library.Interfaces
{
    public interface ISettingsDBService
    {        
        Task<bool> MountOrCreate(string dbFolder);

        bool Unmount();
        
        bool ClearWholeDatabase();
    
        IList<ISettingsItem> GetAllSettings();

        IList<ISettingsItem> GetSettings(string user);

        ISettingsItem GetSetting(string user, string key);

        bool InsertSetting(ISettingsItem setting);
    }
}
