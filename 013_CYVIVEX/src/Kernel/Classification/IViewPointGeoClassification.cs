/*
 * Geo classification that adds a separate viewpoint position, also returned as GeoInformation.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IViewPointGeoClassification : IGeoClassification, ICollectableClassification, IClassification
    {
        bool TryGetViewPointGeoData(IContent content, out GeoInformation geoData);
    }
}
