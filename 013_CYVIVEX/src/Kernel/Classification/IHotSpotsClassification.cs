/*
 * Collectable classification reading and writing a content's hot spots as an opaque byte array.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IHotSpotsClassification : ICollectableClassification, IClassification
    {
        bool TryGetHotSpots(IContent content, out byte[] hotspots);
        bool TrySetHotSpots(IContent content, byte[] hotspots);
    }
}
