/*
 * Stores a point as latitude, longitude and altitude, converts it to and from text, and measures
 * distances between points. ToString writes the three values separated by SEPARATOR_CHAR, and
 * TryParse reads that form back; both use the current culture's number format. ToString(string)
 * offers a degrees-minutes-seconds view built by TransformDoubleToDegree. Distance3D builds on
 * Distance2D, which signals failure with -1. ExactDistance2D uses a spherical formula scaled by
 * EARTH_DIAMETER.
 */
using System;
using System.Linq;

namespace CYVIVEX.Kernel
{
    public struct GeoInformation : IEquatable<GeoInformation>, IGeoInformation
    {
        /// <summary>
        /// Shared by ToString and TryParse, so changing it alters both the written and the accepted
        /// text form.
        /// </summary>
        public const char SEPARATOR_CHAR = ';';

        public double Latitude
        {
            get; set;
        }

        public double Longitude
        {
            get; set;
        }

        public double Altitude
        {
            get; set;
        }

        // represents the earth radius in km
        public static double EARTH_DIAMETER = 6378.388;

        /// <summary>
        /// Matched case-insensitively by ToString(string); any other format falls back to the
        /// separated form.
        /// </summary>
        public const string DEG_MIN_SEC = "gms";



        /// <summary>
        /// Chaining to this() zero-initialises the struct so the auto-property setters may be
        /// called in the body. Altitude defaults to 0.
        /// </summary>
        public GeoInformation(double latitude, double longitude, double altitude = 0) : this()
        {
            Longitude = longitude;
            Latitude = latitude;
            Altitude = altitude;
        }

        /// <summary>
        /// Converts a Coordinate in Double to a Degree Format Coodrinate
        /// </summary>
        /// <param name="coord">Coordinate in Double format</param>
        /// <returns>Coordinate in Degree format</returns>
        public static string TransformDoubleToDegree(double coord)
        {
            // Rounds to whole seconds first, so fractions below half a second vanish. For example,
            // 48.1375 gives 173295 seconds, which splits into 48° 8' 15".
            var seconds = (int)Math.Round(coord * 3600);
            // The sign is taken after rounding and the rest works on the absolute value, so -0.5
            // yields -0° 30' 0".
            var sign = seconds < 0 ? "-" : "";
            seconds = Math.Abs(seconds);
            var deg = seconds / 3600;
            seconds %= 3600;
            var min = seconds / 60;
            seconds %= 60;
            return string.Format("{0}{1}° {2}' {3}\"", sign, deg, min, seconds);
        }

        public override string ToString()
        {
            return
                string.Format("{0}" + SEPARATOR_CHAR + "{1}" + SEPARATOR_CHAR + "{2}",
                    Latitude,
                    Longitude,
                    Altitude);
        }

        public string ToString(string format)
        {
            // Throws on a null format because ToLower is called on it. The N and E letters are
            // fixed prefixes; a negative value keeps its minus sign after the letter.
            if (format.ToLower().Equals(DEG_MIN_SEC))
                return string.Format("N{0} E{1}",
                    TransformDoubleToDegree(Latitude),
                    TransformDoubleToDegree(Longitude));
            else
                return ToString();
        }

        public static bool TryParse(string value, out GeoInformation val)
        {
            bool result = false;
            val = new GeoInformation();
            try
            {
                double lat;
                double lon;
                double alt;
                // Empty entries are dropped, so "1;;2;3" still yields three parts. A null value
                // throws here and is caught below, giving false.
                string[] strArray = value.Split(new char[1] { SEPARATOR_CHAR }, StringSplitOptions.RemoveEmptyEntries);
                // Fewer than three parts make the later index accesses throw, which the catch
                // turns into false. In that case val may already hold the values parsed so far.
                if ((strArray != null) && (strArray.Count<string>() <= 3) && double.TryParse(strArray[0], out lat))
                {
                    val.Latitude = lat;
                    if (double.TryParse(strArray[1], out lon))
                    {
                        val.Longitude = lon;
                        if (double.TryParse(strArray[2], out alt))
                        {
                            val.Altitude = alt;
                            // True only when all three parts parse; for example, "1;2;3" gives
                            // Latitude 1, Longitude 2 and Altitude 3.
                            result = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        public bool Equals(object other)
        {
            // True only for a boxed GeoInformation whose three components match exactly.
            return other != null && other is GeoInformation && Equals((GeoInformation)other);
        }

        public bool Equals(GeoInformation other)
        {
            // double.Equals compares exactly with no tolerance, and NaN counts as equal to NaN.
            return Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude) && Altitude.Equals(other.Altitude);
        }

        /// <summary>
        /// cos_f and cos_fs hold the sines, and sin_f and sin_fs the cosines, of the two latitudes.
        /// Together with the cosine of the longitude difference they form the spherical law of
        /// cosines, and the arc angle from Acos is multiplied by EARTH_DIAMETER.
        /// </summary>
        public double ExactDistance2D (GeoInformation refPoint)
        {
            // https://de.wikipedia.org/wiki/Großkreis
            double cos_f = Math.Sin(this.Latitude / 180 * Math.PI);
            double cos_fs = Math.Sin(refPoint.Latitude / 180 * Math.PI);
            double sin_f = Math.Cos(this.Latitude / 180 * Math.PI);
            double sin_fs = Math.Cos(refPoint.Latitude / 180 * Math.PI);
            double cos_dl = Math.Cos((refPoint.Longitude - Longitude) / 180 * Math.PI);
            return Math.Acos(cos_f * cos_fs + sin_f * sin_fs * cos_dl) * GeoInformation.EARTH_DIAMETER;
        }

        public double Distance2D(GeoInformation refPoint)
        {
            try
            {
                // Flat approximation: the longitude and latitude differences in degrees are scaled
                // by 71.5 and 111.3 and combined by Pythagoras. For example, a difference of 1 in
                // both gives about 132.3.
                double dx = 71.5 * (this.Longitude - refPoint.Longitude);
                double dy = 111.3 * (this.Latitude - refPoint.Latitude);
                return Math.Sqrt(dx * dx + dy * dy);
            }
            catch (Exception)
            {
            }
            // -1 is the failure marker that Distance3D checks for.
            return -1;
        }

        /// <summary>
        /// Gets the distance between two coordinates
        /// </summary>
        /// <param name="this">The first Coordiante</param>
        /// <param name="refPoint">The second Coordinate</param>
        /// <returns>The distance in Kilometers</returns>
        public double Distance3D(GeoInformation refPoint)
        {
            try
            {
                var distance2D = Distance2D(refPoint);
                if (distance2D >= 0)
                {
                    // The altitude difference is divided by 1000 before being joined with the
                    // horizontal distance. For example, a 2D distance of 3 with altitudes 0 and
                    // 4000 gives 5.
                    double dz = (refPoint.Altitude - this.Altitude) / 1000;
                    return Math.Sqrt(distance2D * distance2D + dz * dz);
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }
    }
}
