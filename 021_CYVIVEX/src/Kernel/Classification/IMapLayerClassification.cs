/*
 * Declares a map layer classification that lists the content items a layer holds.
 */
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IMapLayerClassification : ICollectableClassification, IClassification
    {
        IEnumerable<IContent> LayerItems(IContent layer);
    }
}
