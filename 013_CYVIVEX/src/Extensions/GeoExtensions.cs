/*
 * Computes great-circle distances in metres with the haversine formula on a sphere of radius
 * 6,371,000 m. The target is either another IGeoInformation or a GeoData; both overloads do the
 * same math and differ only in the target's coordinate properties and in their null checks.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Service;

namespace CYVIVEX.Extensions
{
    public static class GeoExtensions
    {
        public static double DistanceTo(this IGeoInformation fromLoc, IGeoInformation toLoc)
        {
            if (toLoc == null)
                return double.NaN;

            var R = 6371000; // metres
            var dLat = (toLoc.Latitude - fromLoc.Latitude).ToRadian();
            var dLon = (toLoc.Longitude - fromLoc.Longitude).ToRadian();
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Cos((fromLoc.Latitude).ToRadian()) * Math.Cos((toLoc.Latitude).ToRadian()) *
                Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // Clamping sqrt(a) to 1 keeps Asin defined when rounding pushes it slightly above 1.
            // Example: two points one degree of latitude apart on the same meridian give a ≈
            // 7.6e-5 and a distance of about 111,195 m.
            var distance = R * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));

            return distance;
        }

        public static double DistanceTo(this IGeoInformation fromLoc, GeoData toLoc)
        {
            if (toLoc == null || fromLoc == null)
                return double.NaN;

            var r = 6371000; // metres
            var dLat = (toLoc.Lat - fromLoc.Latitude).ToRadian();
            var dLon = (toLoc.Lon - fromLoc.Longitude).ToRadian();
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Cos((fromLoc.Latitude).ToRadian()) * Math.Cos((toLoc.Lat).ToRadian()) *
                Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            var distance = r * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));

            return distance;
        }
    }
}
