/*
 * AR settings on top of the base settings: near and far clipping planes, minimum and maximum item
 * scale, integer horizontal and vertical fields of vision, and three behaviour flags.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface IARSettings : ISettingsBase
    {
        double FarClippingPlane { get; set; }
        double NearClippingPlane { get; set; }
        double MaxItemScale { get; set; }
        double MinItemScale { get; set; }
        int HFieldOfVision { get; set; }
        int VFieldOfVision { get; set; }
        bool FocusSelect { get; set; }
        bool UseGeoFromScanResult { get; set; }
        bool PoiPinMode { get; set; }
    }
}
