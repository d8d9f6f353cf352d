/*
 * Adds an OrgaStatus number to the IMROStatus values.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface ITaskOwnerStatus : IMROStatus
    {
        double OrgaStatus { get; set; }
    }
}
