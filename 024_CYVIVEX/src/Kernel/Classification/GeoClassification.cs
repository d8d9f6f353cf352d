/*
 * Reads a geographic position from content. TryGetGeoData fetches the GEO property as a GeoData
 * object and copies its Lat, Lon and Alt into a new GeoInformation. PropertyNames returns only
 * GEO; it does not append the names CollectableClassification reports.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

#endregion

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classifies an item as having Geographical Location. 
    /// </summary>
    public class GeoClassification : CollectableClassification, IGeoClassification
    {
        public static Guid GUID = new Guid("4FDE95F7-7FE1-4538-B9A5-EB82A101AF62");
        public static string GEOPROPERTY_NAME = "GEO";

        public virtual bool TryGetGeoData(IContent content, out GeoInformation geoData)
        {
            // Callers get this default GeoInformation both when the lookup fails and when the
            // property is found but null. Only the return value tells these cases apart: false for
            // the first, true for the second.
            geoData = new GeoInformation();
            Property<GeoData> prop;
            if (TryGetProperty(content, GEOPROPERTY_NAME, out prop))
            {
                var geoDataDTO = prop.Value;
                if (geoDataDTO != null)
                {
                    geoData = new GeoInformation(geoDataDTO.Lat, geoDataDTO.Lon, geoDataDTO.Alt);
                }
                return true;
            }
            return false;
        }


        #region IGeoClassification Members

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override System.Collections.Generic.IEnumerable<string> PropertyNames
        {
            get { return new[] {GEOPROPERTY_NAME}; }
        }

        #endregion
    }
}
