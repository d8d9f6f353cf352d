/*
 * Holds Progress, Weight, TechStatus and a lock flag as settable values; CopyValuesFrom and Clone
 * both return an IMROStatus.
 */
using CYVIVEX.Library.Classes;

namespace CYVIVEX.Library.Interfaces
{
    public interface IMROStatus
    {
        double Progress { get; set; }
        double Weight { get; set; }
        double TechStatus { get; set; }
        bool IsLocked { get; set; }

        IMROStatus CopyValuesFrom(IMROStatus status);

        IMROStatus Clone();
    }
}
