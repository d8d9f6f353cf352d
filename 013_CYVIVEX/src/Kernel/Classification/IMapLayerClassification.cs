/*
 * Collectable classification that enumerates the items belonging to a given map layer content.
 */
using System.Collections.Generic;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public interface IMapLayerClassification : ICollectableClassification, IClassification
    {
        IEnumerable<IWinXContent> LayerItems(IWinXContent layer);
    }
}
