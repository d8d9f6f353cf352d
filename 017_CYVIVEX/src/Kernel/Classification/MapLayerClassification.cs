/*
 * Map layer classification identified by a fixed GUID. LayerItems collects the map items whose
 * LAYERID equals a layer's UID, which is the reverse of MapItemClassification.GetMapLayer.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;

using CYVIVEX.Library.Interfaces;


namespace CYVIVEX.Kernel.Classification
{
    public class MapLayerClassification : CollectableClassification, IMapLayerClassification
    {
        public readonly static Guid GUID = new Guid("8E3E912A-A802-419F-80CA-FE4C788CE4C8");
        private string sessionId;

        public MapLayerClassification(string sessionId)
            : base(sessionId)
        { }

        #region CollectableClassification Members
        public override Guid ClassificationUID
        {
            get { return GUID; }
        }
        #endregion

        #region IMapLayerClassification Members
        /// <summary>
        /// Scans all map item content on each call. Returns an empty list, not null, when there is
        /// no map item classification or nothing matches. Items without a layer id are left out.
        /// layer is dereferenced for each scanned item, so it must not be null once any items
        /// exist.
        /// </summary>
        public IEnumerable<IWinXContent> LayerItems(IWinXContent layer)
        {
            var items = new List<IWinXContent>();

            var mapItemClass = base.ClassificationManager.GetMapItemClassification();
            if (mapItemClass != null)
            {
                var mapItemInstances = base.ClassificationManager.ScanForContent(mapItemClass);
                // The foreach casts each scanned element to IWinXContent; an element of any other
                // type throws InvalidCastException.
                foreach (IWinXContent item in mapItemInstances)
                {
                    Guid mapLayerID;
                    if (mapItemClass.TryGetMapLayerID(item, out mapLayerID) && mapLayerID.Equals(layer.UID))
                    {
                        items.Add(item);
                    }
                }
            }

            return items;
        }
        #endregion
    }
}
