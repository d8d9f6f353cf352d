/*
 * Links a map item to its layer, returned either as the layer Guid or as the layer content itself.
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
