/*
 * Turns well-known-text strings for polygons, line strings, multi line strings and points into
 * this namespace's geography figures. Each public TryParse method checks the leading keyword and
 * cuts out the coordinate text between parentheses. It splits that text on commas and hands the
 * pieces to AddPoints, which reads each piece as "x y [z]", with x as longitude and y as latitude.
 * TryParseGeography only dispatches to the polygon and line string readers, and the class keeps no
 * instance state.
 */
namespace CYVIVEX.Kernel.Geography
{
    using System;
    using System.Linq;

    
    public class WKTParser
    {
        public const string POLYGON = "POLYGON";
        public const string LINESTRING = "LINESTRING";
        public const string MULTILINESTRING = "MULTILINESTRING";
        public const string POINT = "POINT";
        public const string OPEN_TAG = "(";
        public const string CLOSE_TAG = ")";
        /// <summary>
        /// DELIMITER separates points and GEO_DELIMITER separates one point's coordinates; since
        /// that is a single space, two spaces in a row give an empty part that makes the point fail
        /// to parse.
        /// </summary>
        public const char DELIMITER = ',';
        public const char GEO_DELIMITER = ' ';

        public bool TryParseGeography(string wkt, out Geography geography)
        {
            geography = null;
            if (!string.IsNullOrEmpty(wkt))
            {
                // MULTILINESTRING does not start with LINESTRING, and POINT matches neither
                // keyword, so both end in false here; a polygon that fails to parse also ends in
                // false, since its text cannot start with LINESTRING.
                if (wkt.Trim().StartsWith(POLYGON))
                {
                    GeoPolygon polygon;
                    
                    if (TryParsePolygon(wkt, out polygon))
                    {
                        geography = polygon;
                        return true;
                    }
                }
                if (wkt.Trim().StartsWith(LINESTRING))
                {
                    GeoLine geoLine;
                    
                    if (TryParseLine(wkt, out geoLine))
                    {
                        geography = geoLine;
                        return true;
                    }
                }
            }
            return false;
        }

        public bool TryParsePolygon(string wkt, out GeoPolygon polygon)
        {
            polygon = null;
            if (!string.IsNullOrEmpty(wkt))
            {
                if (wkt.Trim().StartsWith(POLYGON))
                {
                
                    // The two opening tags skip both parentheses of "POLYGON ((", and the first
                    // closing parenthesis ends the text, so only the first ring is read and any
                    // further rings are ignored.
                    string[] points = ExtractPoints(wkt, POLYGON,
                        new string[] { OPEN_TAG, OPEN_TAG }, CLOSE_TAG);

                    if (points != null)
                    {
                        // polygon is assigned before AddPoints runs, so when a point fails the
                        // method returns false while the out parameter still holds the partly
                        // filled figure; TryParseLine behaves the same way.
                        polygon = new GeoPolygon();
                        return AddPoints(polygon, points);
                    }
                }

            }
            return false;
        }

        public bool TryParseLine(string wkt, out GeoLine geoLine)
        {
            geoLine = null;
            if (!string.IsNullOrEmpty(wkt))
            {
                if (wkt.Trim().StartsWith(LINESTRING))
                {
                
                    // A line string has a single opening parenthesis, so only one tag is skipped.
                    string[] points = ExtractPoints(wkt, LINESTRING,
                        new string[] { OPEN_TAG }, CLOSE_TAG);

                    if (points != null)
                    {
                        geoLine = new GeoLine();
                        return AddPoints(geoLine, points);
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Reads "MULTILINESTRING ((x y, x y), (x y, x y))": one line per parenthesised point
        /// list. False when the keyword is missing, a list is empty or a point cannot be read.
        /// </summary>
        public bool TryParseMultiLine(string wkt, out GeoMultiLine multiLine)
        {
            multiLine = null;
            if (string.IsNullOrEmpty(wkt) || !wkt.Trim().StartsWith(MULTILINESTRING))
            {
                return false;
            }

            // Strips the keyword, e.g. "MULTILINESTRING ((10 10, 20 20), (40 40, 30 30))" becomes
            // "((10 10, 20 20), (40 40, 30 30))".
            string text = wkt.Trim().Substring(MULTILINESTRING.Length).Trim();
            if (!text.StartsWith(OPEN_TAG) || !text.EndsWith(CLOSE_TAG))
            {
                return false;
            }
            // Drop the outer parentheses; what remains is "(...), (...)".
            text = text.Substring(1, text.Length - 2);

            var result = new GeoMultiLine();
            int position = 0;
            while (true)
            {
                // Text between groups, such as the separating comma, is never checked; the loop
                // ends when no opening parenthesis follows position.
                int open = text.IndexOf(OPEN_TAG, position, StringComparison.Ordinal);
                if (open < 0)
                {
                    break;
                }
                // Each group is paired with the first closing parenthesis after its opening one,
                // so in the example the first group spans 0 to 13, gives "10 10, 20 20", and
                // position moves to 14; nested parentheses leave a stray "(" that AddPoints
                // rejects.
                int close = text.IndexOf(CLOSE_TAG, open, StringComparison.Ordinal);
                if (close < 0)
                {
                    return false;
                }
                string points = text.Substring(open + 1, close - open - 1);
                var line = new GeoLine();
                if (string.IsNullOrWhiteSpace(points) || !AddPoints(line, points.Split(DELIMITER)))
                {
                    return false;
                }
                result.AddLine(line);
                position = close + 1;
            }

            // Reached when the inner text holds no group at all, e.g. "MULTILINESTRING ()".
            if (result.Lines().Length == 0)
            {
                return false;
            }
            multiLine = result;
            return true;
        }

        /// <summary>
        /// Returns the comma-split text between the keyword's opening tags and the next closing
        /// tag, or null when the keyword, a tag or the closing tag is missing, or when the text
        /// between them is empty.
        /// </summary>
        private string[] ExtractPoints(string wkt, string suffix, string[] tags, string closeTag)
        {
            if (string.IsNullOrEmpty(wkt) ||
                string.IsNullOrEmpty(suffix))
            {
                // The public callers check wkt first and pass constant keywords, so for them this
                // is never reached.
                throw new ArgumentNullException();
            }

            string trimmed = wkt.Trim();

            int startIndex = trimmed.IndexOf(suffix);

            if (startIndex >= 0)
            {
                if (tags != null)
                {
                    startIndex += suffix.Length;
                    // Each tag is searched from just past the previous match; once one is missing,
                    // IndexOf gives -1, the later tags are skipped and the start test below fails.
                    foreach (string tag in tags)
                    {
                        if (startIndex >= 0)
                        {
                            startIndex = trimmed.IndexOf(tag, startIndex);
                            if (startIndex > 0)
                            {
                                startIndex += tag.Length;
                            }
                        }
                    }
                }


                if (startIndex > 0)
                {
                    // Example: "LINESTRING (30 10, 10 30)" gives start 12 after the keyword and
                    // "(", the closing parenthesis at 24, and the parts "30 10" and " 10 30";
                    // endindex must exceed startIndex, so "()" yields null.
                    int endindex = trimmed.IndexOf(closeTag, startIndex);
                    if (endindex > startIndex)
                    {
                        string points = trimmed.Substring(startIndex, endindex - startIndex);

                        if (!string.IsNullOrEmpty(points))
                        {
                            return points.Split(DELIMITER);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a POINT ("POINT (x y [z])", x the longitude); false for anything else.
        /// </summary>
        public bool TryParseGeoInformation(string wkt, out GeoInformation geoInformation)
        {
            geoInformation = null;
            if (!string.IsNullOrEmpty(wkt) && wkt.Trim().StartsWith(POINT))
            {
                string text = wkt.Trim();
                // Only the first pair of parentheses is used and its whole content is read as one
                // point, so "POINT (30 10)" yields latitude 10 and longitude 30.
                int open = text.IndexOf(OPEN_TAG, StringComparison.Ordinal);
                int close = text.IndexOf(CLOSE_TAG, StringComparison.Ordinal);
                if (open >= 0 && close > open)
                {
                    // The GeoLine only collects the single parsed point.
                    GeoLine point = new GeoLine();
                    if (AddPoints(point, new string[] { text.Substring(open + 1, close - open - 1) }))
                    {
                        geoInformation = point.Points()[0];
                        return true;
                    }
                }
            }
            return false;
        }

        private bool AddPoints(GeoFigure figure, string[] points)
        {
            if (figure == null || points == null)
            {
                throw new ArgumentNullException("");
            }

            foreach (var strPoint in points)
            {
                // Trimming first keeps the space left after a comma from producing an empty first
                // coordinate.
                string[] xyz = strPoint.Trim().Split(GEO_DELIMITER);
                if ((xyz != null) && (xyz.Length > 1))
                {
                    double d1,d2;
                    double d3 = 0;

                    // The first value goes to d2 and becomes the longitude, the second goes to d1
                    // as latitude, matching the constructor's latitude, longitude, altitude order.
                    if (double.TryParse(xyz[0], System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out d2) &&
                        double.TryParse(xyz[1], System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out d1))
                    {
                        // An unreadable third value gives altitude 0 rather than failing the
                        // point, and values past the third are ignored.
                        if ((xyz.Length > 2) && 
                            (!double.TryParse(xyz[2], System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out d3)))
                        {
                            d3 = 0;
                        }

                        figure.AddPoint(new GeoInformation(d1, d2, d3));
                    }
                }
            }
            // Points with fewer than two coordinates or unreadable numbers are skipped, so this
            // count check turns any skipped point into false; it counts all of the figure's
            // points, so it holds only for a figure that starts empty, as each caller here
            // creates.
            return (figure.Points().Length == points.Length);
        }
    }
}
