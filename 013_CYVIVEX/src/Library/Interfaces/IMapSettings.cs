/*
 * Map settings extending ISettingsBase: a map type and a default zoom level.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface IMapSettings : ISettingsBase
    {
        IMapType MapType { get; set; }
        int DefaultZoomLevel { get; set; }
    }
}
