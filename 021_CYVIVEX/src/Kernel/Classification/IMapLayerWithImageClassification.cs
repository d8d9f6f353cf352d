/*
 * Extends the map layer classification so it can also read a layer image from content as PNG icon
 * data.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    public interface IMapLayerWithImageClassification : IMapLayerClassification, ICollectableClassification, IClassification
    {
        bool TryGetImage(IContent content, out PngIconData thumbnail);
    }
}
