namespace CYVIVEX.Kernel
{
    /// <summary>
    /// A position on the server side. Unlike the client's value type this is a class, held by
    /// reference; Lat, Lon and Alt are short names for the same coordinates.
    /// </summary>
    public class GeoInformation
    {
        /// <summary>
        /// Latitude comes first, as everywhere in the kernel.
        /// </summary>
        public GeoInformation(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }

        public double Lat { get { return Latitude; } }

        public double Lon { get { return Longitude; } }

        public double Alt { get { return Altitude; } }
    }
}
