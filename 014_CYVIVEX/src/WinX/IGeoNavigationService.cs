using CYVIVEX.Kernel;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.WinX
{
    /// <summary>
    /// Contract for requesting route directions and for finding coordinates of content.
    /// </summary>
    public interface IGeoNavigationService
    {
        void GetDirections(IGeoInformation depart, IGeoInformation destination, DirectionsMode directionsMode = DirectionsMode.Undefined,
            string destinationName = "");

        /// <summary>
        /// Overload without a departure point; mode defaults to Undefined and the name to empty.
        /// </summary>
        void GetDirections(IGeoInformation destination, DirectionsMode directionsMode = DirectionsMode.Undefined,
            string destinationName = "");

        /// <summary>
        /// Tries to provide geographical coordinates for the content.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="geoPosition"></param>
        /// <returns>True if successfull, else false.</returns>
        bool TryGetGeoPosition(IWinXContent content, out IGeoInformation geoPosition);
    }
}
