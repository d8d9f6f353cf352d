/*
 * Map overlay placed by center, clockwise rotation and width in meters, with document bytes and
 * visibility; it declares PropertyChanged without inheriting INotifyPropertyChanged.
 */
using System.ComponentModel;
using CYVIVEX.Kernel;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IMapOverlayItemViewModel
    {
        event PropertyChangedEventHandler PropertyChanged;

        IGeoInformation LocationCenter { get; }
        double RotationClockWiseInDegrees { get; }
        double WidthInMeters { get; }
        byte[] DocumentContent { get; set; }
        bool IsVisible { get; set; }
    }
}
