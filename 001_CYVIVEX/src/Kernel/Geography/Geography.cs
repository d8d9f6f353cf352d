namespace CYVIVEX.Kernel.Geography
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Base of the geographic shapes (and of the service's GeoData point). Coordinates are plain
    /// degrees with longitude as x and latitude as y. Its XML type name differs from the service's
    /// V252 Geography, so the XmlSerializer can take both (GeoData and GeographyPropertyValue).
    /// </summary>
    [DataContract]
    [System.Xml.Serialization.XmlType("KernelGeography")]
    public class Geography
    {
        /// <summary>
        /// True when segment p1-p2 properly crosses segment q1-q2: each segment has the ends of the
        /// other strictly on opposite sides. Segments that only touch at an end, or lie on one
        /// line, do not count, so neighbouring edges of a closed ring never report a crossing.
        /// </summary>
        public static bool IsIntersecting(GeoInformation p1, GeoInformation p2, GeoInformation q1, GeoInformation q2)
        {
            double d1 = Side(q1, q2, p1);
            double d2 = Side(q1, q2, p2);
            double d3 = Side(p1, p2, q1);
            double d4 = Side(p1, p2, q2);
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
        }

        /// <summary>
        /// Flat approximation of the distance in km (71.5 km per degree of longitude, 111.3 per degree of latitude).
        /// </summary>
        public static double Distance2D(GeoInformation a, GeoInformation b)
        {
            double dx = 71.5 * (a.Longitude - b.Longitude);
            double dy = 111.3 * (a.Latitude - b.Latitude);
            return System.Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Great-circle distance in km (spherical law of cosines, earth radius 6378.388 km).
        /// </summary>
        public static double ExactDistance2D(GeoInformation a, GeoInformation b)
        {
            double sinA = System.Math.Sin(a.Latitude / 180 * System.Math.PI);
            double sinB = System.Math.Sin(b.Latitude / 180 * System.Math.PI);
            double cosA = System.Math.Cos(a.Latitude / 180 * System.Math.PI);
            double cosB = System.Math.Cos(b.Latitude / 180 * System.Math.PI);
            double cosDl = System.Math.Cos((b.Longitude - a.Longitude) / 180 * System.Math.PI);
            return System.Math.Acos(sinA * sinB + cosA * cosB * cosDl) * 6378.388;
        }

        /// <summary>
        /// Flat distance in km with the altitude difference (given in m) added.
        /// </summary>
        public static double Distance3D(GeoInformation a, GeoInformation b)
        {
            double d2 = Distance2D(a, b);
            double dz = (b.Altitude - a.Altitude) / 1000;
            return System.Math.Sqrt(d2 * d2 + dz * dz);
        }

        // Cross product of (b - a) and (pt - a): above zero when pt is left of a->b.
        private static double Side(GeoInformation a, GeoInformation b, GeoInformation pt)
        {
            return (b.Longitude - a.Longitude) * (pt.Latitude - a.Latitude) - (pt.Longitude - a.Longitude) * (b.Latitude - a.Latitude);
        }
    }
}
