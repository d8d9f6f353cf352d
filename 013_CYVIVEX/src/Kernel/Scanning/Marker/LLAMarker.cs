/*
 * Location marker carrying latitude, longitude and altitude plus an optional name. Equality and
 * hashing use the three coordinates only, so markers at the same point with different names are
 * equal. ToString(true) writes the XML form that MarkerManager parses back into an LLAMarker.
 */
using System;

namespace CYVIVEX.Kernel.Scanning.Marker
{
    public class LLAMarker : IMarker
    {
        private string mName;
        private double mLatitude; 
        private double mLongitude;
        private double mAltitude;

        public LLAMarker()
        {
        }

		public LLAMarker(string name, double latitude, double longitude, double altitude)
        {
            mName = name;
            mLatitude = latitude;
            mLongitude = longitude;
            mAltitude = altitude;
        }

        public MarkerTypes Type
        {
            get { return MarkerTypes.Location; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public double Latitude
        {
            get { return mLatitude; }
            set { mLatitude = value; }
        }

        public double Longitude
        {
            get { return mLongitude; }
            set { mLongitude = value; }
        }

        public double Altitude
        {
            get { return mAltitude; }
            set { mAltitude = value; }
        }

        /// <summary>
        /// The numbers are formatted in the current culture, so 1.5 may print as "1,5"; use
        /// ToString(true) when the text must be parsed again.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(mName))
                return Latitude + ";" + Longitude + ";" + Altitude;

            return mName + ": " + Latitude + ";" + Longitude + ";" + Altitude;
        }

        /// <summary>
        /// With markup, writes "&lt;CYVIVEX&gt;&lt;LLA
        /// Name="n"&gt;lat;lon;alt&lt;/LLA&gt;&lt;/CYVIVEX&gt;" for the parser; the name is not
        /// escaped, and the numbers are written in the invariant culture the parser reads.
        /// </summary>
        public string ToString(bool markup)
        {
            if (markup)
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "<{0}><{1} Name=\"{2}\">{3};{4};{5}</{1}></{0}>", MarkerManager.MARKER_TAG_RAW, MarkerManager.MARKER_LLA_TAG, mName, Latitude, Longitude, Altitude);

            return ToString();
        }

        /// <summary>
        /// Compares the doubles exactly, so coordinates that differ only by rounding are unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            LLAMarker lLAMarker = obj as LLAMarker;
            return (lLAMarker != null) 

                && (this.mLatitude == lLAMarker.Latitude) 
                && (this.mLongitude == lLAMarker.Longitude)
                && (this.mAltitude == lLAMarker.Altitude);
        }

        /// <summary>
        /// XOR of the three hashes, so swapping two coordinates gives the same hash; that is
        /// allowed because Equals still tells such markers apart.
        /// </summary>
        public override int GetHashCode()
        {
            return mLatitude.GetHashCode() ^ mLongitude.GetHashCode() ^ mAltitude.GetHashCode();
        }
    }
}
