namespace CYVIVEX.Kernel.Geography
{
    using System.Collections.Generic;
    using System.Linq;
    
    /// <summary>
    /// Polygon figure whose ring comes from Points(). Longitude is used as x and latitude as y, in
    /// plain degrees, with longitudes expected in the range -180 to 180.
    /// </summary>
    public class GeoPolygon : GeoFigure
    {
        /// <summary>
        /// GeoType
        /// </summary>
        public override GeographyType GeoType { get { return GeographyType.Polygon; } }

        /// <summary>
        /// Checks whether the point passed in is within the bounds of the polygon defined by the points of this figure (winding number test)
        /// </summary>
        /// <param name="ptTest">The point to check for within the polygon</param>
        /// <returns>True when pt is within the polygon, otherwise false</returns>
        public bool IsPointWithin(GeoInformation ptTest)
        {
            GeoInformation[] polygonPts = Points();

            if (polygonPts.Length < 3) return false; // not enough points to form a polygon

            int wn = 0;    // the winding number counter

            // polygonPts preprocessing for Longitude
            polygonPts = NormalizeGeoPolygon(polygonPts);

            double testLongitude = ptTest.Longitude;
            ptTest = new GeoInformation(ptTest.Latitude, ptTest.Longitude, 0);

            // loop through all edges of the polygon
            for (int i = 0; i < polygonPts.Length; i++)
            {   // edge from V[i] to V[i+1]
                var ptI = polygonPts[i];
                // point after, unless we are at the last point, then wrap around to start over
                var ptIp = polygonPts[(i < polygonPts.Length - 1 ? i + 1 : 0)];
                ptTest.Longitude = testLongitude;

                // Early fix for the numerical correctness of point in polygon under large latitude/longitude values.
                // This only work if points are limited to the normal range: +- 90/180
                if ((ptIp.Longitude > 90) && (ptTest.Longitude < -90)) //-- special case 1
                {
                    ptTest.Longitude += 360;
                }
                else if ((ptIp.Longitude < -90) && (ptTest.Longitude > 90)) //-- special case 2
                {
                    ptTest.Longitude -= 360;
                }

                // The half-open rule counts an edge only when it starts at or below the test
                // latitude and ends strictly above it, or the reverse. This makes a vertex lying
                // exactly on the test latitude count once instead of twice.
                if (ptI.Latitude <= ptTest.Latitude)
                {
                    if (ptIp.Latitude > ptTest.Latitude) // an upward crossing
                    {
                        if (isLeft(ptI, ptIp, ptTest) > 0)
                        {    // P left of edge
                            ++wn;            // have a valid up intersect
                        }
                    }
                }
                else
                {                         // start Y > P.y (no test needed)
                    if (ptIp.Latitude <= ptTest.Latitude) // a downward crossing
                    {
                        if (isLeft(ptI, ptIp, ptTest) < 0)
                        {    // P right of edge
                            --wn;                   // have a valid down intersect
                        }
                    }
                }
            }

            // A nonzero winding number means inside. Regions wound twice, such as overlapping
            // loops, also count as inside.
            return wn != 0;  // no valid intersections
        }

        /// <summary>
        /// isLeft(): tests if a point is Left|On|Right of an infinite line.
        /// </summary>
        /// <param name="pt1">Point 1 of line</param>
        /// <param name="pt2">Point 2 of line</param>
        /// <param name="pt">Pt to test</param>
        /// <returns>
        ///   >0 for P left of the line through pt1 to pt2
        ///   =0 for Pt on the line
        ///   <0 for Pt right of the line
        ///</returns>
        private static double isLeft(GeoInformation pt1, GeoInformation pt2, GeoInformation pt)
        {
            // This is the cross product of (pt2 - pt1) and (pt - pt1) in the longitude/latitude
            // plane. For example, pt1 (0,0), pt2 at longitude 1, and pt at latitude 1 give 1*1 -
            // 0*0 = 1, which means left.
            return ((pt2.Longitude - pt1.Longitude) * (pt.Latitude - pt1.Latitude) -
                (pt.Longitude - pt1.Longitude) * (pt2.Latitude - pt1.Latitude));
        }

        /// <summary>
        /// Normalize the coordinates of the polygon to avoid problems caused by Longitude wrap around
        /// </summary>
        /// <param name="polygonPts">polygonPts to normalize</param>
        private static GeoInformation[] NormalizeGeoPolygon(GeoInformation[] polygonPts)
        {
            var newPointList = new List<GeoInformation>();
            foreach (var p in polygonPts)
                newPointList.Add(new GeoInformation(p.Latitude, p.Longitude, 0));

            if (polygonPts.Length< 3) return polygonPts;

            for (int i = 0; i < newPointList.Count; i++)
            {
                // edge from V[i] to V[i+1]
                var pointA = newPointList[i];
                // point after, unless we are at the last point, then wrap around to start over
                var pointB = newPointList[(i < newPointList.Count - 1 ? i + 1 : 0)];

                //Fix for applying poing in Polygon when near International Date Line in longitude
                if ((pointA.Longitude > 90) && (pointB.Longitude  < -90) )
                {
                    pointB.Longitude += 360;
                }

                if ((pointA.Longitude < -90) && (pointB.Longitude > 90))
                {
                    pointB.Longitude -= 360;
                }
            }

            return newPointList.ToArray();
        }

        /// <summary>
        ///  Checks if a polygon has self crossing lines.
        /// </summary>
        /// <returns>True when the polygon has self crossing lines between points</returns>
        public bool IsSelfIntersecting()
        {
            GeoInformation[] polygonPts = Points();
            if (polygonPts.Length < 4) return false; // not enough points to form a polygon

            // using wrapped coordinates
            polygonPts = NormalizeGeoPolygon(polygonPts);
            // Edges join consecutive stored points only; no edge from the last point back to the
            // first is formed here.
            for (int i = 0; i < polygonPts.Length - 1; i++)
            {
                var Pi2 = polygonPts[i];
                var Pi21 = polygonPts[i + 1];

                // Starting at i + 2 skips the next edge, which shares a vertex with edge i and
                // would always touch it.
                for (int j = i + 2; j < polygonPts.Length - 1; j++)
                {   // edge from V[j] to V[j+1]
                    var Pj2 = polygonPts[j];
                    var Pj21 = polygonPts[j + 1];

                    if (Geography.IsIntersecting(Pi2, Pi21, Pj2, Pj21))
                        return true;

                }
            }

            return false;  // no intersections
        }


        /// <summary>
        ///  Get latitude and longitude range for shape
        /// </summary>
        /// <param name="westToEast">Extent from westerly to easterly border in longitude degree</param>
        /// <param name="southToNorth">Extent from southerly to northerly border in latitude degree</param>
        public void GetSize(out double westToEast, out double southToNorth)
        {
            GeoInformation southWest;
            GeoInformation northEast;
            GetExtents(out southWest, out northEast);
            // The width is a plain difference of the extents. A shape spanning longitudes 170 and
            // -170 gives 340, not 20.
            westToEast = northEast.Longitude - southWest.Longitude;
            southToNorth = northEast.Latitude - southWest.Latitude;
        }
        
        /// <summary>
        /// Gets the Points that define the furthest position for each direction
        /// </summary>
        /// <param name="southWest">point which is furthest south and west</param>
        /// <param name="northEast">point which is furthest north and east</param>
        public void GetExtents(out GeoInformation southWest, out GeoInformation northEast)
        {
            GeoInformation[] polygonPts = Points();
            // The longitude bounds start inverted so the first real point replaces both. With no
            // points, southWest ends up at longitude 180 and northEast at -180.
            double minLong = 180;
            double maxLong = -180;
            double minLat = -90;
            double maxLat = 90;
            foreach (var p in polygonPts)
            {
                if (p.Longitude < minLong) minLong = p.Longitude;
                if (p.Longitude > maxLong) maxLong = p.Longitude;
                if (p.Latitude < maxLat) maxLat = p.Latitude;
                if (p.Latitude > minLat) minLat = p.Latitude;
            }

            southWest = new GeoInformation(maxLat, minLong, 0);
            northEast = new GeoInformation(minLat, maxLong, 0);
        }

        protected override string GeographyName { get { return "POLYGON"; } }

        /// <summary>
        /// Each later point is projected into a local east/north frame centred on the first point,
        /// then the shoelace sum is taken. A negative signed area means clockwise. Fewer than three
        /// points, or null, gives false.
        /// </summary>
        public virtual bool IsClockwise()
        {
            GeoInformation[] geoPoints = Points();
            
            if ((geoPoints != null) && (geoPoints.Length > 2))
            {
                double[] dEast = new double[geoPoints.Length - 1];
                double[] dNorth = new double[geoPoints.Length - 1];
                double dUp;

                //First point is the original.
                GeoInformation prev = geoPoints[0];
                double dArea;

                for(int loop = 0; loop < geoPoints.Length - 1; loop++)
                {
                    double x, y, z;
                    GPSUtils.GeodeticToEcef(geoPoints[loop + 1].Lat, geoPoints[loop + 1].Lon, geoPoints[loop + 1].Alt, out x, out y, out z);
                    // prev is never advanced, so every offset is relative to geoPoints[0]. The up
                    // component is dropped, so altitude does not affect the result.
                    GPSUtils.EcefToEnu(x, y, z, prev.Lat, prev.Lon, prev.Alt, out dEast[loop], out dNorth[loop], out dUp);
                }

                dArea = 0;
                for (int loop = 0; loop < dEast.Length - 1; loop++)
                {
                    dArea += dEast[loop] * dNorth[loop + 1] - dEast[loop + 1] * dNorth[loop];
                }

                // For example, offsets east 1 then north 1 give 1*1 - 0*0 = 1, which is
                // counterclockwise, so this returns false.
                return dArea < 0;
            }

            return false;
        }

        /// <summary>
        /// Keeps the first and last points in place and reverses the points between them. For
        /// example, A,B,C,D,A becomes A,D,C,B,A, so a closed ring stays closed.
        /// </summary>
        public virtual void ChangeRingOrientation()
        {
            GeoInformation[] geoPoints = Points();
            
            if ((geoPoints != null) && (geoPoints.Length > 2))
            {
                // The points were copied into geoPoints before clearing, so rebuilding reads from
                // that saved array.
                ClearPoints();

                AddPoint(geoPoints.First());
                
                for (int loop = geoPoints.Length - 2; loop > 0; loop--)
                {
                    AddPoint(geoPoints[loop]);
                }

                AddPoint(geoPoints.Last());
            }
        }

    }
}
