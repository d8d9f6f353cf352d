/*
 * Map layer classification that can also return the layer's image as PNG icon data.
 */
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    public interface IMapLayerWithImageClassification : IMapLayerClassification, ICollectableClassification,
        IClassification
    {
        bool TryGetImage(IWinXContent content, out PngIconData thumbnail);
    }
}
