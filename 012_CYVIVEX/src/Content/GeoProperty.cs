/*
 * Keeps a GeoInformation value and stores it as three indexed database values: latitude at 0,
 * longitude at 1 and altitude at 2. The single main value is never written. Loading builds the
 * object one component at a time through InitSetIndexValue. The coordinate setters replace the
 * whole object through UpdateValue rather than changing it in place. CloseInitMode clones each
 * value into its origin, so later change checks compare two separate instances.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Content
{
    using static Format.TypeConverters;
    using Kernel;
    using Kernel.Geography;
    using CYVIVEX.Service;
    using Utility;

    class GeoProperty : Property<GeoInformation>
    {
        public const int C_LAT = 0;
        public const int C_LON = 1;
        public const int C_ALT = 2;
       
        #region "dual values"
        internal override void InitSetIndexValue(int index, object value)
        {
            if (!this.ValueInitialized)
            {
                this.InitSetValue(new GeoInformation());
            }

            if (index == C_LAT) { this.Latitude = Convert.ToDouble(value); return; }
            if (index == C_LON) { this.Longitude = Convert.ToDouble(value); return; }
            if (index == C_ALT) { this.Altitude = Convert.ToDouble(value); return; }
        }

        public override void CloseInitMode()
        {
            foreach (PropertyValue<GeoInformation> pv in this.m_values)
            {
                if (pv != null && pv.value != null)
                {
                    pv.originValue = (GeoInformation)pv.value.Clone();
                }
            }
            base.CloseInitMode();
        }
        #endregion
        
        #region "handy GeoProperty access"
        /// <summary>
        /// Each coordinate reads as 0 when no value is set.
        /// </summary>
        public virtual double Longitude
        {
            get
            {
                if (Value == null)
                {
                    return 0;
                }
                return Value.Longitude;
            }
            set
            {
                this.UpdateValue(null, value, null);
            }
        }

        public virtual double Latitude
        {
            get
            {
                if (Value == null)
                {
                    return 0;
                }
                return Value.Latitude;
            }
            set
            {
                this.UpdateValue(value, null, null);
            }
        }

        public virtual double Altitude
        {
            get
            {
                if (Value == null)
                {
                    return 0;
                }
                return Value.Altitude;
            }
            set
            {
                this.UpdateValue(null, null, value);
            }
        }
        #endregion
        
        #region "storage"
        /// <summary>
        /// Builds a new object from the current coordinates and overrides only the components that
        /// are given. For example, current (10, 20, 5) with latitude 11 becomes (11, 20, 5). A
        /// missing value starts from a new GeoInformation.
        /// </summary>
        private void UpdateValue(double? lat, double? lon, double? alt)
        {
            GeoInformation value = this.Value;
            GeoInformation update;
            if (value == null)
            {
                update = new GeoInformation();
            }
            else
            {
                update = new GeoInformation(value.Lat, value.Lon, value.Alt);
            }

            if (lat.HasValue)
            {
                update.Lat = lat.Value;
            }

            if (lon.HasValue)
            {
                update.Lon = lon.Value;
            }

            if (alt.HasValue)
            {
                update.Alt = alt.Value;
            }

            this.SetValue(update);
        }
        #endregion

        #region "special methods"
        public virtual double Distance2D(GeoInformation geoData, bool ignoreArc)
        {
            if (ignoreArc)
            {
                return Geography.Distance2D(Value, geoData);
            }
            else
            {
                return Geography.ExactDistance2D(Value, geoData);
            }
        }

        public virtual double Distance3D(GeoInformation geoData)
        {
            return Geography.Distance3D(Value, geoData);
        }
        #endregion

        /// <summary>
        /// Uses the three coordinates read through the getters, so a null value and (0, 0, 0) give
        /// the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            List<object> values = new List<object>() { Latitude, Longitude, Altitude };
            return ValueCompareUtility.GetHashCode(values.ToArray());
        }

        #region "unused storage indices"
        internal override object GetDatabaseValue()
        {
            return null;
        }

        /// <summary>
        /// Returns null when the whole value is null or the index is outside 0 to 2.
        /// </summary>
        internal override object GetDatabaseValue(int idx)
        {
            object result = null;

            if (idx == C_LAT)
            {
                result = (this.IsNull()) ? null : this.Latitude;
            }
            else if (idx == C_LON)
            {
                result = (this.IsNull()) ? null : this.Longitude;
            }
            else if (idx == C_ALT)
            {
                result = (this.IsNull()) ? null : this.Altitude;
            }

            return result;
        }

        /// <summary>
        /// Any index above C_ALT is always null; for the other indices the null state of the whole
        /// value decides.
        /// </summary>
        public override bool IsNull(int index)
        {
            return index > C_ALT || base.IsNull();
        }
        #endregion
    }
}
