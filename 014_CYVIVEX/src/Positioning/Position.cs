using System;

namespace CYVIVEX.Positioning
{
    /// <summary>
    /// Geographic position: latitude and longitude in degrees, altitude in metres. A position made
    /// from given coordinates (scanned geo data, markers, profile defaults) has the source LLA; a
    /// location system passes its own source.
    /// </summary>
    public class Position : BaseLocation
    {
        /// <summary>
        /// Mean earth radius in metres, for Distance2D.
        /// </summary>
        private const double EarthRadius = 6371000;

        /// <summary>
        /// No position is known yet.
        /// </summary>
        public static Position DefaultValue
        {
            get { return null; }
        }

        public Position()
            : this(LocationSource.LLA)
        {
        }

        public Position(LocationSource source)
            : base(source)
        {
        }

        public Position(double latitude, double longitude)
            : this(LocationSource.LLA)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }

        public Position Clone()
        {
            return new Position(Source) { Latitude = Latitude, Longitude = Longitude, Altitude = Altitude };
        }

        /// <summary>
        /// Distance over the earth's surface in metres (haversine); the altitude plays no part.
        /// </summary>
        public double Distance2D(Position other)
        {
            double dLat = DegreeToRadian(other.Latitude - Latitude);
            double dLon = DegreeToRadian(other.Longitude - Longitude);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(DegreeToRadian(Latitude)) * Math.Cos(DegreeToRadian(other.Latitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return EarthRadius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        private static double DegreeToRadian(double degree)
        {
            return degree * Math.PI / 180;
        }

        /// <summary>
        /// Equal when the three coordinates are equal; the source plays no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            Position other = obj as Position;
            return other != null && Latitude == other.Latitude && Longitude == other.Longitude && Altitude == other.Altitude;
        }

        public override int GetHashCode()
        {
            return Latitude.GetHashCode() ^ Longitude.GetHashCode() ^ Altitude.GetHashCode();
        }

        /// <summary>
        /// "lat;lon;alt", the form of the LLA markers.
        /// </summary>
        public override string ToString()
        {
            return Latitude + ";" + Longitude + ";" + Altitude;
        }
    }
}
