namespace CYVIVEX.Kernel.Geography
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Base of the geographic shapes (and of the service's GeoData point). Coordinates are plain
    /// degrees with longitude as x and latitude as y.
    /// </summary>
    [DataContract]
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

        // Cross product of (b - a) and (pt - a): above zero when pt is left of a->b.
        private static double Side(GeoInformation a, GeoInformation b, GeoInformation pt)
        {
            return (b.Longitude - a.Longitude) * (pt.Latitude - a.Latitude) - (pt.Longitude - a.Longitude) * (b.Latitude - a.Latitude);
        }
    }
}
