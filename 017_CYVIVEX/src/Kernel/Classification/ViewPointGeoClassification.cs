/*
 * Reads a view point's geographic position from the VP_GEO property as GeoInformation, and adds
 * that name after the names preloaded by the geo base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Service;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class ViewPointGeoClassification : GeoClassification, IViewPointGeoClassification
    {
        public static readonly Guid GUID = new Guid("3e7cd022-800a-457a-9d99-4b56766715ca");
        public static readonly string VP_GEOPROPERTY_NAME = "VP_GEO";
        
        public override Guid ClassificationUID { get { return GUID; } }

        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                // Concat is lazy, so the base list is read again each time the result is
                // enumerated.
                return base.PropertiesToPreload.Concat(new string[] {VP_GEOPROPERTY_NAME} );
            }
        }

        public ViewPointGeoClassification(string sessionId)
            : base(sessionId)
        {
        }

        public bool TryGetViewPointGeoData(IContent content, out GeoInformation geoData)
        {
            // A default GeoInformation is the result both on failure and when the property exists
            // with null GeoData; only the return value tells these cases apart.
            geoData = new GeoInformation();
            IProperty<GeoData> viewPointGeoProperty;
            if (TryGetProperty<GeoData>(content, VP_GEOPROPERTY_NAME, out viewPointGeoProperty))
            {
                var vpGeoData = viewPointGeoProperty.Value;
                if ( vpGeoData != null)
                {
                    // Copies latitude, longitude and altitude from the stored GeoData into a new
                    // GeoInformation.
                    geoData = new GeoInformation(vpGeoData.Lat, vpGeoData.Lon, vpGeoData.Alt);
                }
                return true;
            }
            return false;
        }
    }
}
