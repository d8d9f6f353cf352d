/*
 * Declares location settings extending ISettingsBase. They hold a forced latitude, longitude and
 * altitude, demo LLAMarkers with one selected, and movement and motion thresholds. They also hold
 * altitude and heading offsets, a calibration heading, a LocationMode and a default location.
 */
using System.Collections.ObjectModel;
using CYVIVEX.Kernel.Scanning.Marker;
using CYVIVEX.Library.Enum;
using CYVIVEX.Service;

namespace CYVIVEX.Library.Interfaces
{
    public interface ILocationSettings : ISettingsBase
    {
        ObservableCollection<LLAMarker> DemoLLAMarkers { get; }
        LLAMarker SelectedLLA { get; set; }
        double ForcedLatitude { get; set; }
        double ForcedLongitude { get; set; }
        double ForcedAltitude { get; set; }
        int MovementThreshold { get; set; }
        uint MotionThreshold { get; set; }
        double AltitudeOffset { get; set; }
        double CalibrationHeading { get; set; }
        double HeadingOffset { get; set; }
        LocationMode LocationMode { get; set; }
        GeoData DefaultLocation { get; set; }
    }
}
