/*
 * Declares a classification that reads the geographic data of a content object.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IGeoClassification : ICollectableClassification, IClassification
    {
        bool TryGetGeoData(IContent content, out GeoInformation geoData);
    }
}
