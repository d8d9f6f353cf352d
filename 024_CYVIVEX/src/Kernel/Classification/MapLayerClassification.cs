#region Using Directives

using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

#endregion

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classifies an object as being a Map
    /// </summary>
    public class MapLayerClassification : CollectableClassification, IMapLayerClassification
    {
        public static Guid GUID = new Guid("8E3E912A-A802-419F-80CA-FE4C788CE4C8");

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        /// <summary>
        /// Retrieves all items belonging to the given maplayer.
        /// </summary>
        /// <param name="layer">The layer to retrieve the items from.</param>
        /// <returns>Sequence containing all items of the maplayer.</returns>
        public IEnumerable<IContent> LayerItems(IContent layer)
        {
            // The result is materialised into a new list, so later scans do not change it.
            List<IContent> returnValue = new List<IContent>();
            IMapItemClassification mapItemClassifaction = ClassificationManager.ClassificationManagerInstance.GetMapItemClassification();
            if (mapItemClassifaction != null)
            {
                // Each call scans every map item, so the cost grows with the total number of items
                // rather than the size of this layer.
                foreach (IContent item in ClassificationManager.ScanForContent(mapItemClassifaction))
                {
                    Guid mapLayerID;
                    // Items without a layer identifier, or with a null one, are skipped.
                    if(mapItemClassifaction.TryGetMapLayerID(item, out mapLayerID))
                    {
                        // Assumes a non-null layer, because its identifier is read for every item.
                        if(mapLayerID.Equals(layer.UID))
                        {
                            returnValue.Add(item);
                        }
                    }
                }
            }
            return returnValue;
        }
    }
}
