/*
 * Gives content a GEO property holding GeoData and exposes it as a GeoInformation value. GEO is
 * also named as a property for the collectable base class to preload. The classification is
 * identified by a fixed GUID.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;

using CYVIVEX.Kernel;
using CYVIVEX.Service;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Classes;


namespace CYVIVEX.Kernel.Classification
{
    public class GeoClassification : CollectableClassification, IGeoClassification
    {
        public readonly static Guid GUID = new Guid("4FDE95F7-7FE1-4538-B9A5-EB82A101AF62");
        public readonly static string GEOPROPERTY_NAME = "GEO";

        public GeoClassification(string sessionId)
            : base(sessionId)
        { }

        #region IGeoClassification Members
        /// <summary>
        /// Returns true whenever the GEO property exists. If its value is null, geoData stays the
        /// default GeoInformation, which is also what it holds when false is returned.
        /// </summary>
        public virtual Boolean TryGetGeoData(IContent content, out GeoInformation geoData)
        {
            geoData = new GeoInformation();
            IProperty<GeoData> property;
            if (TryGetGeoProperty(content, out property))
            {
                var data = property.Value;
                if (data != null)
                {
                    // Only latitude, longitude and altitude are copied into the result.
                    geoData = new GeoInformation(data.Lat, data.Lon, data.Alt);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The generic type argument is inferred from the out parameter, so the property is looked
        /// up as IProperty&lt;GeoData&gt;.
        /// </summary>
        public bool TryGetGeoProperty(IContent content, out IProperty<GeoData> property)
        {
            return BaseClassification.TryGetProperty(content, GeoClassification.GEOPROPERTY_NAME, out property);
        }
        #endregion

        #region PropertiesToPreload
        public override Guid ClassificationUID
        {
            get { return GeoClassification.GUID; }
        }

        /// <summary>
        /// A new array is returned on each access, holding only the GEO name.
        /// </summary>
        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                return new string[] { GeoClassification.GEOPROPERTY_NAME };
            }
        }
        #endregion
    }
}
