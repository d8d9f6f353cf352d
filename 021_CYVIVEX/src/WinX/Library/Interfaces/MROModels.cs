/*
 * MRO status handling: a manager that updates, reads, marks, resets and confirms status for
 * content, together with the status values it works with and a change event that carries only a
 * Guid.
 */
using System;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IMROManager
    {
        event MROStatusChangedHandler MROStatusChanged;

        void UpdateMROStatus(IWinXContent mroContent, bool delete = false);
        IMROStatus GetMROStatus(IWinXContent mroContent);
        void MarkSyncState(IWinXContent mroContent, bool outOfSync);

        void ResetTask(IWinXContent task);

        bool ConfirmWorkPackage(IWinXContent wp);
        bool UnconfirmWorkPackage(IWinXContent wp);
        bool CanConfirmWorkPackage(IWinXContent wp);

        /// <summary>
        /// Initialize receives the content database service; Deinitialize takes no argument.
        /// </summary>
        void Initialize(IContentDatabaseService cdbService);
        void Deinitialize();
    }

    public interface IMROStatus
    {
        double Progress { get; set; }
        double Weight { get; set; }
        double TechStatus { get; set; }
        bool IsLocked { get; set; }

        /// <summary>
        /// Both return IMROStatus, so a derived status needs a cast to reach its own fields.
        /// </summary>
        IMROStatus CopyValuesFrom(IMROStatus status);
        IMROStatus Clone();
    }

    /// <summary>
    /// Handlers receive only the content's Guid and must read the status separately, such as
    /// through GetMROStatus.
    /// </summary>
    public delegate void MROStatusChangedHandler(object sender, Guid mroUid);
}
