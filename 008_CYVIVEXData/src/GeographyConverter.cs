/*
 * Translates between the kernel's geography types and SQL Server `SqlGeography`, covering
 * polygons, line strings and multi line strings only. Writing goes through WKT text built by
 * `PointsArray`: `ConvertToDBGeography` parses `ConvertToWKTString` output, and
 * `ConvertToSQLString` wraps the same text in a T-SQL `geography::` call with `SQL_SRID`. Reading
 * dispatches on `STGeometryType()`. Polygons and lines copy points one by one through
 * `ConvertToGeoInformation`, while multi lines round-trip through WKT and `WKTParser`. Clockwise
 * polygons are written from a reversed copy, so the caller's object is not changed.
 */
using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Types;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Geography;


namespace CYVIVEX.Data
{
    class GeographyConverter
    {
        private const string SQL_GEOM_FROM_TEXT = "STGeomFromText";
        private const string SQL_LINE_FROM_TEXT = "STLineFromText";
        private const string SQL_MULTI_LINE_FROM_TEXT = "STMLineFromText";
        private const string SQL_SRID = "4326";

        /// <summary>
        /// Any other geometry type, or a null input, gives null.
        /// </summary>
        public static Kernel.Geography.Geography ConvertToCYVIVEXGeography(SqlGeography sqlGeoObject)
        {
            CYVIVEX.Kernel.Geography.Geography geoObject = null;

            if (sqlGeoObject != null)
            {
                // Polygon
                if (sqlGeoObject.STGeometryType() == "Polygon")
                {
                    geoObject = ConvertToPolygon(sqlGeoObject);
                }
                else if (sqlGeoObject.STGeometryType() == "LineString")
                {
                    geoObject = ConvertToLine(sqlGeoObject);
                }
                else if (sqlGeoObject.STGeometryType() == "MultiLineString")
                {
                    geoObject = ConvertToMultiLine(sqlGeoObject);
                }
            }

            return geoObject;
        }

        public static object ConvertToDBGeography(CYVIVEX.Kernel.Geography.Geography geography)
        {
            if (geography != null)
            {
                // Any type that `ConvertToWKTString` does not handle produces a null WKT string,
                // which is what gets parsed here.
                return SqlGeography.Parse(ConvertToWKTString(geography));
            }
            else return null;
        }

        /// <summary>
        /// Returns null for unsupported geography types rather than throwing.
        /// </summary>
        public static string ConvertToWKTString(CYVIVEX.Kernel.Geography.Geography geo)
        {
            if (geo == null)
                throw new ArgumentNullException("Geo must not be null");

            string geoObjSql = null;

            if (geo is GeoPolygon)
            {
                GeoPolygon poly = (GeoPolygon)geo;
                // The ring is reversed on a fresh copy, so the polygon passed in keeps its
                // orientation.
                if (poly.IsClockwise())
                {
                    // we clone it and reverse the point order
                    GeoPolygon reversePoly = new GeoPolygon();
                    reversePoly.AddPoints(poly.Points());
                    reversePoly.ChangeRingOrientation();
                    poly = reversePoly;
                }

                geoObjSql = string.Format("POLYGON(({0}))", PointsArray(poly.Points()));
            }
            else if (geo is GeoLine)
            {
                geoObjSql = string.Format("LINESTRING({0})", PointsArray((geo as GeoLine).Points()));
            }
            else if (geo is GeoMultiLine)
            {
                string points = null;
                // Each line becomes a parenthesised point list joined by commas. For example, two
                // lines give "MULTILINESTRING((1 2 0, 3 4 0),(5 6 0))".
                foreach (var line in (geo as GeoMultiLine).Lines())
                {
                    if (string.IsNullOrEmpty(points))
                    {
                        points = string.Format("({0})", PointsArray(line.Points()));
                    }
                    else
                    {
                        points += string.Format(",({0})", PointsArray(line.Points()));
                    }
                }

                geoObjSql = string.Format("MULTILINESTRING({0})", points);
            }

            return geoObjSql;
        }

        /// <summary>
        /// Builds a T-SQL expression, not a value. For example, a two-point line gives
        /// "geography::STLineFromText('LINESTRING(1 2 0, 3 4 0)', 4326)". Unlike
        /// `ConvertToWKTString`, an unsupported type throws `ArgumentException`.
        /// </summary>
        public static string ConvertToSQLString(CYVIVEX.Kernel.Geography.Geography geo)
        {
            if (geo == null)
                throw new ArgumentNullException("Geo must not be null");

            string geoFunction = null;
            string points = null;

            if (geo is GeoPolygon)
            {
                GeoPolygon poly = (GeoPolygon)geo;
                if (poly.IsClockwise())
                {
                    // we clone it and reverse the point order
                    GeoPolygon reversePoly = new GeoPolygon();
                    reversePoly.AddPoints(poly.Points());
                    reversePoly.ChangeRingOrientation();
                    poly = reversePoly;
                }

                geoFunction = SQL_GEOM_FROM_TEXT;
                points = string.Format("POLYGON(({0}))", PointsArray(poly.Points()));
            }
            else if (geo is GeoLine)
            {
                geoFunction = SQL_LINE_FROM_TEXT;
                points = string.Format("LINESTRING({0})", PointsArray((geo as GeoLine).Points()));
            }
            else if (geo is GeoMultiLine)
            {
                geoFunction = SQL_MULTI_LINE_FROM_TEXT;
                foreach (var line in (geo as GeoMultiLine).Lines())
                {
                    if (string.IsNullOrEmpty(points))
                    {
                        points = string.Format("({0})", PointsArray(line.Points()));
                    }
                    else
                    {                   
                        points += string.Format(",({0})", PointsArray(line.Points())); 
                    }
                }

                points = string.Format("MULTILINESTRING({0})", points);
            }

            if(geoFunction == null)
                throw new ArgumentException("Not supported Geography type");


            // The point text is embedded inside single quotes without escaping, so it must contain
            // only the numbers produced by `PointsArray`.
            return string.Format("geography::{0}('{1}', {2})", geoFunction, points, SQL_SRID);
        }

        /// <summary>
        /// Emits "lon lat alt" triples in WKT x y z order, separated by ", ". A null array gives
        /// "".
        /// </summary>
        private static string PointsArray(GeoInformation[] points)
        {
            if(points != null)
            {
                string s = "";
                foreach (GeoInformation geoInfo in points)
                {
                    string mod_geo = string.Format("{0} {1} {2}", geoInfo.Lon, geoInfo.Lat, geoInfo.Alt);
                    // Formatting uses the current culture, so a comma decimal separator is turned
                    // into a dot. For example, "8,25 47,1 0" becomes "8.25 47.1 0". This is done
                    // per point, before the ", " separators are added.
                    mod_geo = mod_geo.Replace(",", ".");
                    if(s == "")
                    {
                        s = mod_geo;
                    } else
                    {
                        s = s + ", "+mod_geo; 
                    }
                }

                return s;
            }

            return "";
        }
       
        /// <summary>
        /// Only the first ring is read, so interior rings (holes) are dropped. A polygon reporting
        /// zero rings is read point by point from itself.
        /// </summary>
        private static GeoPolygon ConvertToPolygon(SqlGeography sqlGeoObject)
        {
            GeoPolygon poly = new GeoPolygon();
            
            // Ring
            SqlGeography ring = sqlGeoObject.NumRings().Value > 0 ? sqlGeoObject.RingN(1) : sqlGeoObject;
            // `STPointN` is 1-based, hence j + 1. Null points are skipped rather than stored.
            for (int j = 0; j < ring.STNumPoints(); j++)
            {
                GeoInformation point = ConvertToGeoInformation(ring.STPointN(j + 1));
                if (point != null)
                {
                    poly.AddPoint(point);
                }
            }

            return poly;
        }

        private static GeoLine ConvertToLine(SqlGeography sqlGeoObject)
        {
            GeoLine line = new GeoLine();

            for (int j = 0; j < sqlGeoObject.STNumPoints(); j++)
            {
                GeoInformation point = ConvertToGeoInformation(sqlGeoObject.STPointN(j + 1));
                if (point != null)
                {
                    line.AddPoint(point);
                }
            }

            return line;
        }

        /// <summary>
        /// Relies on `SqlGeography.ToString()` returning WKT. Returns null when `WKTParser` rejects
        /// it.
        /// </summary>
        private static GeoMultiLine ConvertToMultiLine(SqlGeography sqlGeoObject)
        {
            WKTParser parser = new WKTParser();
            GeoMultiLine multiLine;
            if (parser.TryParseMultiLine(sqlGeoObject.ToString(), out multiLine))
                return multiLine;

            return null;
        }

        private static GeoInformation ConvertToGeoInformation(SqlGeography sqlGeoObject)
        {
            if (sqlGeoObject != null)
            {
                // Null latitude, longitude or Z each become 0. They are passed to `GeoInformation`
                // in the order latitude, longitude, Z.
                return new GeoInformation(sqlGeoObject.Lat.IsNull ? 0d : sqlGeoObject.Lat.Value,
                                          sqlGeoObject.Long.IsNull ? 0d : sqlGeoObject.Long.Value,
                                          sqlGeoObject.Z.IsNull ? 0d : sqlGeoObject.Z.Value);
            }

            return null;
        }
    }
}
