/*
 * Collectable classification giving a content's geo position either as GeoInformation or as its
 * underlying GeoData property.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    public interface IGeoClassification : ICollectableClassification, IClassification
    {
        bool TryGetGeoData(IContent content, out GeoInformation geoData);

        bool TryGetGeoProperty(IContent content, out IProperty<GeoData> property);
    }
}
