/*
 * Identifies points of interest by their own GUID on top of GeoClassification. PropertyNames
 * returns only SQUERIECONTENTIDS and does not add the inherited GEO name, although TryGetGeoData
 * is still inherited.
 */
using CYVIVEX.Abstract.Content;
using System.Collections.Generic;
using System;
using CYVIVEX.Service.DTO.V252;
namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classifies an item as being a Point of Interest.
    /// </summary>
    public class POIClassification : GeoClassification, IPOIClassification
    {
        public static Guid GUID = new Guid("05180EC6-A8F5-4254-8B6B-14E82B6E29F3");
        public static string SQUERIESPHOTOIDS_NAME = "SQUERIECONTENTIDS";

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get { return new[] {SQUERIESPHOTOIDS_NAME}; }
        }
    }
}
