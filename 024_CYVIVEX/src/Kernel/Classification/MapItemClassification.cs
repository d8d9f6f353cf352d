/*
 * Links map-item content to its map-layer content through a LAYERID property that holds the
 * layer's Guid. TryGetMapLayerID reads that Guid. GetMapLayer uses it to find the layer: it asks
 * ClassificationManager for the map-layer classification and scans the content found for it.
 * MapLayerClassification.LayerItems runs the reverse lookup with the same ID.
 */
using CYVIVEX.Abstract.Content;
using System.Collections.Generic;
using System;
namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classifies an object as being part of a map
    /// </summary>
    internal class MapItemClassification : CollectableClassification, IMapItemClassification
    {
        public static Guid GUID = new Guid("0AD7F22A-D033-4F7F-AAA9-22A0A63D19DE");
        public static String LAYERID_NAME = "LAYERID";

        #region IMapItemClassification Members

        public bool TryGetMapLayerID(IContent content, out Guid mapLayerID)
        {
            mapLayerID = Guid.Empty;
            Property<Guid?> prop;
            // Returns true only when the property is found and holds a non-null Guid. A stored
            // null returns false with Guid.Empty, unlike the count getters, which report true for
            // null.
            if (TryGetProperty(content, LAYERID_NAME, out prop) && prop != null && prop.Value != null)
            {
                mapLayerID = prop.Value.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Identifies uniquely this classification.
        /// </summary>
        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get { return new[] {LAYERID_NAME}; }
        }

        #endregion

        /// <summary>
        /// Tries to retrieve the map-layer-content for a map-item-content.
        /// </summary>
        /// <param name="content">Map-Item</param>
        /// <returns>Map-Layer</returns>
        public IContent GetMapLayer(IContent content)
        {
            Guid mapLayerID;
            if(TryGetMapLayerID(content, out mapLayerID))
            {
             IMapLayerClassification mapLayerClassification = ClassificationManager.ClassificationManagerInstance.GetMapLayerClassification();
             if (mapLayerClassification != null)
             {
                 // A linear scan compares each layer's UID with the ID and returns the first
                 // match. The method returns null when the item has no layer ID, no map-layer
                 // classification is available, or no layer matches.
                 foreach (IContent layerContent in ClassificationManager.ScanForContent(mapLayerClassification))
                 {
                     if (layerContent.UID.Equals(mapLayerID))
                     {
                         return layerContent;
                     }
                 }
             }
            }
            return null;
        }
    }

}
