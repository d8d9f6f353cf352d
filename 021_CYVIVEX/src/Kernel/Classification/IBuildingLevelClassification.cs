/*
 * Adds try-style reads of a level index and a level height to a classification that is also a POI
 * group, geo and collectable classification.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IBuildingLevelClassification : IPOIGroupClassification, IGeoClassification, ICollectableClassification, IClassification
    {
        bool TryGetLevelIndex(IContent content, out int index);

        bool TryGetLevelHeight(IContent content, out double height);
    }
}
