/*
 * Declares a manager that updates, deletes and returns an IMROStatus for content objects. It marks
 * sync state, resets tasks, and checks, confirms or unconfirms work packages. It raises lock and
 * status events, and Initialize takes an IContentDatabaseService.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Library.Interfaces
{
    public interface IMROManager
    {
        event LockEventHandler LockStateChanged;
        event MROStatusChangedHandler MROStatusChanged;

        void UpdateMROStatus(IWinXContent mroContent, bool delete);
        IMROStatus GetMROStatus(IWinXContent mroContent);

        void MarkSyncState(IWinXContent mroContent, bool outOfSync);

        void ResetTask(IWinXContent task);

        bool ConfirmWorkPackage(IWinXContent wp);
        bool UnconfirmWorkPackage(IWinXContent wp);
        bool CanConfirmWorkPackage(IWinXContent wp);

        void Initialize(IContentDatabaseService cdbService);

        void Deinitialize();
    }
}
