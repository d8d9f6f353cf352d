namespace CYVIVEX.Kernel.Geography
{
    using System;

    /// <summary>
    /// Conversions between geodetic coordinates (WGS84 degrees, height in metres), earth-centred
    /// earth-fixed (ECEF) coordinates and a local east/north/up frame, all in metres.
    /// </summary>
    public static class GPSUtils
    {
        private const double A = 6378137.0;               // WGS84 semi-major axis
        private const double F = 1 / 298.257223563;       // WGS84 flattening
        private const double E2 = F * (2 - F);            // first eccentricity squared

        public static void GeodeticToEcef(double lat, double lon, double h, out double x, out double y, out double z)
        {
            double phi = lat * Math.PI / 180;
            double lambda = lon * Math.PI / 180;
            double sinPhi = Math.Sin(phi);
            double n = A / Math.Sqrt(1 - E2 * sinPhi * sinPhi);

            x = (h + n) * Math.Cos(phi) * Math.Cos(lambda);
            y = (h + n) * Math.Cos(phi) * Math.Sin(lambda);
            z = (h + (1 - E2) * n) * sinPhi;
        }

        /// <summary>
        /// Expresses the ECEF point (x, y, z) in the east/north/up frame whose origin is the
        /// geodetic point (lat0, lon0, h0).
        /// </summary>
        public static void EcefToEnu(double x, double y, double z, double lat0, double lon0, double h0, out double xEast, out double yNorth, out double zUp)
        {
            double x0, y0, z0;
            GeodeticToEcef(lat0, lon0, h0, out x0, out y0, out z0);
            double dx = x - x0, dy = y - y0, dz = z - z0;

            double phi = lat0 * Math.PI / 180;
            double lambda = lon0 * Math.PI / 180;
            double sinPhi = Math.Sin(phi), cosPhi = Math.Cos(phi);
            double sinLambda = Math.Sin(lambda), cosLambda = Math.Cos(lambda);

            xEast = -sinLambda * dx + cosLambda * dy;
            yNorth = -cosLambda * sinPhi * dx - sinPhi * sinLambda * dy + cosPhi * dz;
            zUp = cosPhi * cosLambda * dx + cosPhi * sinLambda * dy + sinPhi * dz;
        }
    }
}
