using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Positioning;

namespace CYVIVEX.WinX
{
    /// <summary>
    /// Values grouped by hundreds with sub-modes in tens, e.g. 210 and 220 refine Drive = 200;
    /// Undefined is -1 and NotChanged 0.
    /// </summary>
    public enum DirectionsMode
    {
        Undefined = -1, NotChanged = 0,
        Walk = 100, Walk_OnTrack = 110, Walk_OffTrack = 120,
        Drive = 200, Drive_OnRoad = 210, Drive_OffRoad = 220,
    }
    /// <summary>
    /// Interface for the GeoNavigationService
    /// </summary>
    public interface IGeoNavigationService
    {
        /// <summary>
        /// open a GeoNavigation to a destination location
        /// </summary>
        /// <param name="depart">start location, null = currentLocation</param>
        /// <param name="destination">end location</param>
        /// <param name="destinationName">name of the destination (optional)</param>
        /// <param name="directionsMode">optional parameter to setup the navigation mode</param>
        void GetDirections(Position depart, Position destination, DirectionsMode directionsMode = DirectionsMode.Undefined, string destinationName = "");
        /// <summary>
        /// Overload without a start location.
        /// </summary>
        void GetDirections(Position destination, DirectionsMode directionsMode = DirectionsMode.Undefined, string destinationName = "");

        bool TryGetGeoPosition(IWinXContent content, out Position geoPosition);
    }
}
