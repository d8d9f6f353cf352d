/*
 * Declares a map item classification that reads the ID of the item's layer and can also return
 * that layer as content.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IMapItemClassification : ICollectableClassification, IClassification
    {
        bool TryGetMapLayerID(IContent content, out Guid mapLayerID);

        IContent GetMapLayer(IContent content);
    }
}
