namespace CYVIVEX.Kernel.Geography
{
    using System;

    /// <summary>
    /// A circle on the earth's surface: a centre and a radius in kilometres.
    /// </summary>
    public class GeoCircle : Geography
    {
        // Earth radius in km, as the kernel's distances use it.
        private const double EARTH_RADIUS = 6378.388;

        public GeoInformation Center { get; set; }

        /// <summary>
        /// Radius in kilometres.
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// True when the great-circle distance from the centre to the point is at most Radius.
        /// Altitude is not taken into account.
        /// </summary>
        public bool IsWithin(GeoInformation point)
        {
            double lat1 = Center.Latitude * Math.PI / 180;
            double lat2 = point.Latitude * Math.PI / 180;
            double dLon = (point.Longitude - Center.Longitude) * Math.PI / 180;
            // Spherical law of cosines; the clamp keeps rounding from leaving acos's domain.
            double cos = Math.Sin(lat1) * Math.Sin(lat2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Cos(dLon);
            double distance = Math.Acos(Math.Max(-1, Math.Min(1, cos))) * EARTH_RADIUS;
            return distance <= Radius;
        }
    }
}
