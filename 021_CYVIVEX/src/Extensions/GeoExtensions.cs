/*
 * Computes the great-circle distance in metres between two positions with the haversine formula.
 * One overload takes another IGeoInformation and the other takes a GeoData, whose coordinates are
 * named Lat and Lon; both compute the same result.
 */
using System;
using System.Linq;
using CYVIVEX.Kernel;

namespace CYVIVEX.Extensions
{
    public static class GeoExtensions
    {
        public static double DistanceTo(this IGeoInformation fromLoc, IGeoInformation toLoc)
        {
            // A missing target yields NaN rather than an exception, but a null fromLoc still
            // throws when its Latitude is read.
            if (toLoc == null) return double.NaN;
            else
            {
                // Mean Earth radius in metres, so the result is in metres. For two points one
                // degree of latitude apart on one meridian, c ≈ 0.017453 and the distance is about
                // 111,195 m.
                var R = 6371e3;
                var dLat = (toLoc.Latitude - fromLoc.Latitude).ToRadian();
                var dLon = (toLoc.Longitude - fromLoc.Longitude).ToRadian();

                var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                        Math.Cos(fromLoc.Latitude.ToRadian()) * Math.Cos(toLoc.Latitude.ToRadian()) *
                        Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
                // Clamping to 1 stops rounding error from pushing Asin outside its domain, which
                // would give NaN for nearly antipodal points.
                var c = 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
                return R * c;
            }
        }

        public static double DistanceTo(this IGeoInformation fromLoc, CYVIVEX.Service.GeoData toLoc)
        {
            if (toLoc == null) return double.NaN;
            else
            {
                var R = 6371e3;
                var dLat = (toLoc.Lat - fromLoc.Latitude).ToRadian();
                var dLon = (toLoc.Lon - fromLoc.Longitude).ToRadian();

                var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                        Math.Cos(fromLoc.Latitude.ToRadian()) * Math.Cos(toLoc.Lat.ToRadian()) *
                        Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
                var c = 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
                return R * c;
            }
        }
    }
}
