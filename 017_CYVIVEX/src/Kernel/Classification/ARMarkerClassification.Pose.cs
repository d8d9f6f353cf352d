using System;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Placement of a marker: its GEO position and its yaw, pitch and roll.
    /// </summary>
    public partial class ARMarkerClassification
    {
        /// <summary>
        /// Latitude, longitude and altitude from the GEO property; null when the marker has none.
        /// </summary>
        public double[] GetARMarkerPosition(IWinXContent content)
        {
            GeoData geo;
            if (TryGetValue(content, GEO_PROPERTY, out geo) && geo != null)
            {
                return new double[] { geo.Lat, geo.Lon, geo.Alt };
            }
            return null;
        }

        /// <summary>
        /// Yaw, pitch and roll in radians; a missing value gives 0.0, as for AR content rotation.
        /// </summary>
        public double[] GetARMarkerRotation(IWinXContent content)
        {
            double? yaw;
            TryGetValue(content, ARMARKER_YAW_PROPERTY, out yaw);
            double? pitch;
            TryGetValue(content, ARMARKER_PITCH_PROPERTY, out pitch);
            double? roll;
            TryGetValue(content, ARMARKER_ROLL_PROPERTY, out roll);

            return new double[] { yaw.HasValue ? yaw.Value * (Math.PI / 180) : 0.0,
                                  pitch.HasValue ? pitch.Value * (Math.PI / 180) : 0.0,
                                  roll.HasValue ? roll.Value * (Math.PI / 180) : 0.0 };
        }
    }
}
