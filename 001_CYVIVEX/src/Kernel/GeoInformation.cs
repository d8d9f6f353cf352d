namespace CYVIVEX.Kernel
{
    /// <summary>
    /// A position on the server side. Unlike the client's value type this is a class, held by
    /// reference; Lat, Lon and Alt are short names for the same coordinates.
    /// </summary>
    public class GeoInformation : System.ICloneable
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

        public double Lat { get { return Latitude; } set { Latitude = value; } }

        public double Lon { get { return Longitude; } set { Longitude = value; } }

        public double Alt { get { return Altitude; } set { Altitude = value; } }

        // Members the kernel uses (same text form and parsing as the client's value type).

        public const char SEPARATOR_CHAR = ';';

        public const string DEG_MIN_SEC = "gms";

        /// <summary>
        /// The position 0;0;0.
        /// </summary>
        public GeoInformation()
        {
        }

        public object Clone()
        {
            return new GeoInformation(Latitude, Longitude, Altitude);
        }

        /// <summary>
        /// "latitude;longitude;altitude" in the current culture, as TryParse reads it.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}" + SEPARATOR_CHAR + "{1}" + SEPARATOR_CHAR + "{2}", Latitude, Longitude, Altitude);
        }

        /// <summary>
        /// "gms" (any case) gives degrees, minutes and seconds ("N47° 30' 0\" E..."); any other format the plain form.
        /// </summary>
        public string ToString(string format)
        {
            if (format != null && format.ToLower().Equals(DEG_MIN_SEC))
                return string.Format("N{0} E{1}", TransformDoubleToDegree(Latitude), TransformDoubleToDegree(Longitude));
            return ToString();
        }

        public static string TransformDoubleToDegree(double coord)
        {
            var seconds = (int)System.Math.Round(coord * 3600);
            var sign = seconds < 0 ? "-" : "";
            seconds = System.Math.Abs(seconds);
            var deg = seconds / 3600;
            seconds %= 3600;
            var min = seconds / 60;
            seconds %= 60;
            return string.Format("{0}{1}° {2}' {3}\"", sign, deg, min, seconds);
        }

        /// <summary>
        /// Reads "latitude;longitude;altitude"; false (and 0;0;0) for anything else.
        /// </summary>
        public static bool TryParse(string value, out GeoInformation val)
        {
            val = new GeoInformation();
            if (value == null)
            {
                return false;
            }
            string[] parts = value.Split(new char[] { SEPARATOR_CHAR }, System.StringSplitOptions.RemoveEmptyEntries);
            double lat, lon, alt;
            if (parts.Length == 3 && double.TryParse(parts[0], out lat) && double.TryParse(parts[1], out lon) && double.TryParse(parts[2], out alt))
            {
                val = new GeoInformation(lat, lon, alt);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The service point for this position.
        /// </summary>
        public static implicit operator CYVIVEX.Service.GeoData(GeoInformation geo)
        {
            return geo == null ? null : new CYVIVEX.Service.GeoData(geo);
        }
    }
}
