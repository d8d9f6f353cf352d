using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;

namespace CYVIVEX.Kernel.Scanning.Marker
{
    /// <summary>
    /// Reads and writes XML marker texts whose root element is &lt;CYVIVEX&gt;.
    /// </summary>
    public abstract class MarkerManager
    {
        public const string MARKER_TAG = "<" + MARKER_TAG_RAW + ">";
        public const string MARKER_TAG_RAW = "CYVIVEX";
		public const string MARKER_LLA_TAG = "LLA";
		public const string MARKER_ID_TAG = "ID";
        public const string MARKER_NAME_TAG = "Name";

		/// <summary>
		/// Only text starting with exactly "&lt;CYVIVEX&gt;" is parsed; malformed XML after that
		/// prefix returns false.
		/// </summary>
		public static bool TryTextIsSmartMarker(string markerText, out List<IMarker> markers)
        {
			if (markerText.StartsWith (MARKER_TAG)) {

				XDocument el;
				try {
					el = XDocument.Parse (markerText);
				} catch (System.Xml.XmlException) {
					markers = null;
					return false;
				}
				if (el != null) {
					bool markerFound = false;
					// LLA markers
					var llaMarkers = new List<IMarker> ();
					foreach (var x in el.Descendants(MARKER_LLA_TAG))
					{
						string value = x.Value;
						// An LLA value needs exactly three ';'-separated numbers in invariant
						// culture, e.g. "47.1; 15.4; 350"; other entries are skipped without
						// error.
						string[] values = value.Split (new char[]{ ';' }); 
						double lat, longi, alt;
						if (values.Length == 3
						   && double.TryParse (values [0].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture, out lat)
						   && double.TryParse (values [1].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture, out longi)
						   && double.TryParse (values [2].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture, out alt)) {
							markerFound = true;
							// A missing Name attribute gives an empty name.
							var lla = new LLAMarker (x.Attribute (MARKER_NAME_TAG) != null ? x.Attribute (MARKER_NAME_TAG).Value : "", lat, longi, alt);
							llaMarkers.Add(lla);
						}
					}

					// ID marker
					foreach (var x in el.Descendants(MARKER_ID_TAG))
					{
						string value = x.Value;
						// ID elements with empty text are skipped.
						if (!string.IsNullOrEmpty(value)) {
							markerFound = true;
							var id = new IdMarker (x.Attribute (MARKER_NAME_TAG) != null ? x.Attribute (MARKER_NAME_TAG).Value : "", value);
							llaMarkers.Add(id);
						}
					}

					// LLA and ID markers share one list, LLA first; the list may be empty while
					// false is returned.
					markers = llaMarkers;
					return markerFound;
				}
			}
            markers = null;
            return false;
        }

		/// <summary>
		/// The text becomes both the Name attribute and the element value, e.g. "A1" gives
		/// &lt;CYVIVEX&gt;&lt;ID Name="A1"&gt;A1&lt;/ID&gt;&lt;/CYVIVEX&gt;; null or empty input gives
		/// "".
		/// </summary>
		public static string CreateIdMarker(string markerText){
			if (!string.IsNullOrEmpty (markerText)) {
				var soap = new XDocument ();
				var root = new XElement (MARKER_TAG_RAW);
				var markerNode = new XElement (MARKER_ID_TAG);
				var name = new XAttribute(MARKER_NAME_TAG, markerText);
				markerNode.Value = markerText;
				markerNode.Add (name);
				root.Add (markerNode);
				soap.Add (root);

				return soap.ToString ();
			}
			return "";
		}
    }
}
