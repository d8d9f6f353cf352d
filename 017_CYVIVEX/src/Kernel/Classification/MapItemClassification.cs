/*
 * Ties map item content to a map layer through a LAYERID Guid property. TryGetMapLayerID reads
 * that id. GetMapLayer turns it into the layer's content: it asks the classification manager for
 * the map layer classification, scans all of its content and matches on UID. LAYERID is named for
 * preloading by the collectable base.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;

using CYVIVEX.Service;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Kernel.Classification;


namespace CYVIVEX.Kernel.Classification
{
    internal class MapItemClassification : CollectableClassification, IMapItemClassification
    {
        public readonly static Guid GUID = new Guid("0AD7F22A-D033-4F7F-AAA9-22A0A63D19DE");
        public readonly static string LAYERID_NAME = "LAYERID";

        public MapItemClassification(string sessionId)
            : base(sessionId)
        { }

        #region IMapItemClassification
        /// <summary>
        /// Returns true only when the property exists and holds a value. If the property is present
        /// but empty, the method returns false and leaves mapLayerID as Guid.Empty.
        /// </summary>
        public bool TryGetMapLayerID(IContent content, out Guid mapLayerID)
        {
            mapLayerID = Guid.Empty;
            IProperty<Guid?> idProperty;
            if (BaseClassification.TryGetProperty<Guid?>(content, MapItemClassification.LAYERID_NAME, out idProperty))
            {
                // A null property object is treated like an empty one instead of raising an
                // exception.
                if (idProperty != null && idProperty.Value.HasValue)
                {
                    mapLayerID = idProperty.Value.Value;
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region IMapItemClassification Members
        public override Guid ClassificationUID
        {
            get { return MapItemClassification.GUID; }
        }
        #endregion

        #region PropertiesToPreload
        protected override IEnumerable<string> PropertiesToPreload
        {
            // A new list is returned on each access, holding only LAYERID.
            get { return new List<string>() { MapItemClassification.LAYERID_NAME }; }
        }
        #endregion

        /// <summary>
        /// Does a linear scan over every layer on each call and returns the first one whose UID
        /// equals the stored id. Returns null when the item has no layer id, when there is no map
        /// layer classification, or when no layer matches.
        /// </summary>
        public IContent GetMapLayer(IContent content)
        {
            Guid layerID;
            if (TryGetMapLayerID(content, out layerID))
            {
                var mapLayerClass = base.ClassificationManager.GetMapLayerClassification();
                if (mapLayerClass != null)
                {
                    var layers = base.ClassificationManager.ScanForContent(mapLayerClass);
                    foreach (var layer in layers)
                    {
                        if (layer.UID.Equals(layerID))
                        {
                            return layer;
                        }
                    }
                }
            }

            return null;
        }
    }
}
