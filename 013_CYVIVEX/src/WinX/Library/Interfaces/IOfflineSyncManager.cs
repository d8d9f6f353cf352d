/*
 * Registered with a data provider and application settings; also offers a protocol launch and a
 * check for branch download.
 */
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IOfflineSyncManager
    {
        void Register(IDataProvider dataProvider, IApplicationSettings settings);
        void LaunchByProtocol();
        bool BranchDownloadActivated();
    }
}
