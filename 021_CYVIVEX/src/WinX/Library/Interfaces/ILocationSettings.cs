/*
 * Positioning settings: demo LLA markers and a selected one, forced latitude, longitude and
 * altitude, movement and motion thresholds, altitude and heading offsets, calibration heading,
 * LocationMode and a default location.
 */
using System.Collections.ObjectModel;
using CYVIVEX.Kernel.Scanning.Marker;
using CYVIVEX.Service;
using CYVIVEX.WinX.Library.Enum;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface ILocationSettings : ISettingsBase
    {
        ObservableCollection<LLAMarker> DemoLLAMarkers { get; }

        LLAMarker SelectedLLA { get; set; }

        double ForcedLatitude { get; set; }

        double ForcedLongitude { get; set; }

        double ForcedAltitude { get; set; }

        int MovementThreshold { get; set; }

        /// <summary>
        /// MotionThreshold is unsigned, unlike MovementThreshold, so it cannot hold a negative
        /// value.
        /// </summary>
        uint MotionThreshold { get; set; }

        double AltitudeOffset { get; set; }

        double CalibrationHeading { get; set; }

        double HeadingOffset { get; set; }

        LocationMode LocationMode { get; set; }

        GeoData DefaultLocation { get; set; }
    }
}
