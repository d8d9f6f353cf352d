/*
 * Reads marker text that begins with the <CYVIVEX> tag as XML and turns its entries into markers.
 * Each LLA element holding three parseable numbers becomes an LLAMarker, and each non-empty ID
 * element becomes an IdMarker, both named by an optional Name attribute. The result says whether
 * at least one marker was built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CYVIVEX.Kernel.Scanning.Marker
{
    public abstract class MarkerManager
    {
        public const string MARKER_TAG = "<CYVIVEX>";
        public const string MARKER_LLA_TAG = "LLA";
        public const string MARKER_ID_TAG = "ID";
        public const string MARKER_NAME_TAG = "Name";

        /// <summary>
        /// The text must start exactly with "&lt;CYVIVEX&gt;", with no leading whitespace. Otherwise
        /// markers is null and the result is false. A null markerText throws. Text that starts with
        /// the tag but isn't well-formed XML returns false.
        /// </summary>
        public static bool TryTextIsSmartMarker(string markerText, out List<IMarker> markers)
        {
            if (markerText.StartsWith(MARKER_TAG))
            {
                XDocument xml;
                try
                {
                    xml = XDocument.Parse(markerText);
                }
                catch (System.Xml.XmlException)
                {
                    markers = null;
                    return false;
                }
                if (xml != null)
                {
                    // Once the XML parses, markers is set to the list even when no entry
                    // qualifies, so a caller can get false together with an empty, non-null list.
                    bool        smartMarkerFound = false;
                    var markerList = new List<IMarker>();
                    // Descendants finds LLA elements at any depth in document order, and all LLA
                    // markers come before all ID markers in the result.
                    var lalEstimations = xml.Descendants(MARKER_LLA_TAG);
                    foreach (var latlonalt in lalEstimations)
                    {
                        var lalstring = latlonalt.Value;
                        var lalTokens = lalstring.Split(';');

                        // Exactly three tokens are required: "48.1;11.5;520" is accepted, while
                        // "48.1;11.5" or "48.1;11.5;520;" (four tokens, the last empty) is skipped
                        // without error.
                        if (lalTokens.Length == 3)
                        {
                            double lat, lon, alt;
                            // InvariantCulture makes '.' the decimal point whatever the device
                            // locale. NumberStyles.Any also allows group separators, so "1,234"
                            // parses as 1234. No range check is applied to latitude or longitude.
                            if (double.TryParse(lalTokens[0].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out lat))
                            {
                                if (double.TryParse(lalTokens[1].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out lon))
                                {
                                    if (double.TryParse(lalTokens[2].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out alt))
                                    {
                                        smartMarkerFound = true;
                                        // A missing Name attribute gives an empty name, never
                                        // null.
                                        var name = latlonalt.Attribute(MARKER_NAME_TAG) != null
                                                        ? latlonalt.Attribute(MARKER_NAME_TAG).Value
                                                        : "";
                                        var marker = new LLAMarker(name, lat, lon, alt);
                                        markerList.Add(marker);
                                    }
                                }
                            }
                        }
                    }

                    var entries = new List<IdMarker>();
                    var authEntries = xml.Descendants(MARKER_ID_TAG);
                    foreach (var entry in authEntries)
                    {
                        // Value joins all the text inside the element. Only null or empty text is
                        // rejected, so whitespace-only ids are kept.
                        var id = entry.Value;
                        if (!string.IsNullOrEmpty(id))
                        {
                            smartMarkerFound = true;
                            var name = entry.Attribute(MARKER_NAME_TAG) != null ? entry.Attribute(MARKER_NAME_TAG).Value : "";
                            var marker = new IdMarker(name, id);
                            markerList.Add(marker);
                        }
                    }

                    markers = markerList;
                    return smartMarkerFound;
                }
            }
            markers = null;
            return false;
        }
    }
}
