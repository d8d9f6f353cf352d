/*
 * Hands a data provider and application settings to the offline sync manager.
 */
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IOfflineSyncManager
    {
        void Register(IDataProvider dataProvider, IApplicationSettings settings);
    }
}
