/*
 * Through ITaskOwnerStatus it already carries all IMROStatus values, plus OrgaStatus.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IWorkPackageStatus : ITaskOwnerStatus, IMROStatus
    {
        double WPOrgaStatus { get; set; }
        bool CanConfirm { get; set; }
    }
}
