/*
 * Represents a geographic point as latitude, longitude and altitude doubles, with value equality,
 * hashing, text conversion and copying. Equality and the hash use exact double comparison, while
 * IsNowhere uses a tolerance, so the two can disagree on values near zero. ToString writes the
 * "Lat; Lon; Alt" form that TryParse reads back, both using the current culture's number format.
 * DblExtHelper supplies the absolute-value and near-zero helpers IsNowhere relies on.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service.DTO.V244;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Geography;

namespace CYVIVEX.Service
{
    [DataContract]
    public class GeoData : Geography, IEquatable<GeoData>, ICloneable
    {
        public GeoData() {}

        /// <summary>
        /// Copies the three coordinates from a kernel GeoInformation; a null argument throws when
        /// its members are read.
        /// </summary>
        public GeoData(CYVIVEX.Kernel.GeoInformation geo)
        {
            Lat = geo.Latitude;
            Lon = geo.Longitude;
            Alt = geo.Altitude;
        }
        [DataMember]
        public virtual double Lat { get; set; }
        [DataMember]
        public virtual double Lon { get; set; }
        [DataMember]
        public virtual double Alt { get; set; }

        public override bool Equals(object obj)
        {
            return obj is GeoData && Equals((GeoData)obj);
        }

        public virtual bool Equals(GeoData toCompare)
        {
            if (toCompare != null)
            {
                if (Lat.Equals(toCompare.Lat))
                {
                    if (Lon.Equals(toCompare.Lon))
                    {
                        if (Alt.Equals(toCompare.Alt))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            return false;
        }

        public override string ToString()
        {
            return string.Format("{0}; {1}; {2}", Lat, Lon, Alt);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // 17/31 combination inside unchecked, so overflow wraps instead of throwing.
                int hash = 17;
                hash = hash * 31 + Lat.GetHashCode();
                hash = hash * 31 + Lon.GetHashCode();
                hash = hash * 31 + Alt.GetHashCode();
                return hash;
            }
        }

        public static bool TryParse(string input, out GeoData geoData)
        {
            // Set first, so even a failed parse hands back a zero point equal to Nowhere rather
            // than null.
            geoData = new GeoData();
            var split = input.Split(new[] {';'});
            // Needs at least latitude and longitude: "48.1; 11.5" gives Lat 48.1, Lon 11.5, Alt 0,
            // and "48.1; 11.5; 520" also sets Alt 520. An unreadable third part still returns true
            // with Alt 0; parts beyond the third are ignored.
            if (split.Length >= 2)
            {
                double lat, lng;
                if (double.TryParse(split[0].Trim(), out lat) && double.TryParse(split[1].Trim(), out lng))
                {
                    geoData.Lat = lat;
                    geoData.Lon = lng;
                    double alt;
                    geoData.Alt = (split.Length > 2 && double.TryParse(split[2].Trim(), out alt)) ? alt : 0.0;
                    return true;
                   
                }
            }
            return false;
        }

        public GeoData(GeoData geo)
        {
            Lat = geo.Lat;
            Lon = geo.Lon;
            Alt = geo.Alt;
        }

        /// <summary>
        /// Properties representing a non valid geographycal location
        /// (equals a Zero valued Geo)
        /// </summary>
        public static GeoData Nowhere => new GeoData();

        /// <summary>
        /// True of GeoData is in "Nowhere" state
        /// </summary>
        public bool IsNowhere()
        {
            // Uses the default tolerance 1e-15: a point at Lat 1e-16, Lon 0, Alt 0 is Nowhere
            // here, yet not Equals to Nowhere, which compares exactly.
            return Lat.IsZeroEpsilon() && Lon.IsZeroEpsilon() && Alt.IsZeroEpsilon();
        }

        public virtual object Clone()
        {
            return new GeoData(this);
        }
    }
    
    public static class DblExtHelper
    {
        /// <summary>
        /// return the Absolute value of double
        /// </summary>
        public static double Abs(this double val) 
        {
            return Math.Abs(val);
        }
        /// <summary>
        /// Return val whether val is in the defined epsilon context
        /// </summary>
        public static bool IsZeroEpsilon(this double val, double epsilon = 1e-15)
        {
            return val.Abs() < epsilon;
        }
    }
}
