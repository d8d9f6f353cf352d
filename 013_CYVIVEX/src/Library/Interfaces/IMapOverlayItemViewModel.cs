/*
 * Describes a map overlay placed by center point, clockwise rotation in degrees and width in
 * meters, carrying document bytes and a visibility flag.
 */
using System.ComponentModel;
using CYVIVEX.Kernel;

namespace CYVIVEX.Library.Interfaces
{
    public interface IMapOverlayItemViewModel
    {
        event PropertyChangedEventHandler PropertyChanged;

        byte[] DocumentContent { get; set; }

        IGeoInformation LocationCenter { get; }

        double RotationClockWiseInDegrees { get; }

        double WidthInMeters { get; }
        bool IsVisible { get; set; }
    }
}
