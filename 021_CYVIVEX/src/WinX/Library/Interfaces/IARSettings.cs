/*
 * Declares AR settings: the far and near clipping planes, the limits for item scale, and switches
 * for focus select, geo data from scan results and POI pin mode.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IARSettings : ISettingsBase
    {
        double FarClippingPlane { get; set; }
        double NearClippingPlane { get; set; }
        double MaxItemScale { get; set; }
        double MinItemScale { get; set; }
        bool FocusSelect { get; set; }
        bool UseGeoFromScanResult { get; set; }
        bool PoiPinMode { get; set; }
    }
}
