/*
 * Stores a named position as latitude, longitude and altitude and reports itself as a location
 * marker. It renders either plain text formatted in the current culture or a CYVIVEX/LLA markup
 * string formatted in the invariant culture. Two markers are equal when all three coordinates
 * match exactly, whatever their names.
 */
using System;

namespace CYVIVEX.Kernel.Scanning.Marker
{
    /// <summary>
    /// Implementation of position marker using latitude, longitude and altitude coordinates.
    /// </summary>
    public class LLAMarker : IMarker
    {
        /// <summary>
        /// Name of marker
        /// </summary>
        private String mName;
        private double mLatitude;
        private double mLongitude;
        private double mAltitude;

        /// <summary>
        /// Constructor
        /// </summary>
        public LLAMarker()
        {
        }

        /// <summary>
        /// The values are stored as given; no coordinate is range-checked.
        /// </summary>
        public LLAMarker(String name, double latitude, double longitude, double altitude)
        {
            this.mName = name;
            this.mLatitude = latitude;
            this.mLongitude = longitude;
            this.mAltitude = altitude;
        }

        public MarkerTypes Type
        {
            get
            {
                return MarkerTypes.Location;
            }
        }

        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public double Latitude
        {
            get
            {
                return mLatitude;
            }
            set
            {
                mLatitude = value;
            }
        }

        public double Longitude
        {
            get
            {
                return mLongitude;
            }
            set
            {
                mLongitude = value;
            }
        }

        public double Altitude
        {
            get
            {
                return mAltitude;
            }
            set
            {
                mAltitude = value;
            }
        }

        public override string ToString()
        {
            // The "name: " prefix appears only when the name is non-empty.
            string valString = (String.IsNullOrEmpty(mName)) ? "" : mName + ": ";
            // Concatenation formats the doubles in the current culture, so name "A" with 1.5, 2
            // and 3 gives "A: 1.5;2;3" in an English culture but "A: 1,5;2;3" where the comma is
            // the decimal separator.
            valString += Latitude + ";" + Longitude + ";" + Altitude;
            return valString;
        }

        public string ToString(bool markup)
        {
            if (markup)
            {
                // The invariant culture keeps "." as the decimal separator whatever the device
                // locale. A null name becomes an empty Name attribute, and a non-null name is
                // inserted as is.
                string str = String.Format(System.Globalization.CultureInfo.InvariantCulture, "<CYVIVEX><LLA Name=\"{0}\">{1};{2};{3}</LLA></CYVIVEX>", mName, Latitude, Longitude, Altitude);
                return str;
            }
            else
            {
                return ToString();
            }
        }

        public override bool Equals(object obj)
        {
            LLAMarker idMarker = obj as LLAMarker;
            if (idMarker != null)
            {
                // Doubles are compared exactly, so coordinates that differ only by rounding are
                // unequal, and a NaN coordinate makes a marker unequal even to itself.
                return (
                    mLatitude == idMarker.Latitude &&
                    mLongitude == idMarker.Longitude &&
                    mAltitude == idMarker.Altitude
                );
            }
            return false;
        }

        public override int GetHashCode()
        {
            // XOR of the three hashes gives equal markers equal hashes; swapping two coordinate
            // values leaves the hash unchanged.
            return mLatitude.GetHashCode() ^ mLongitude.GetHashCode() ^ mAltitude.GetHashCode();
        }
    }
}
