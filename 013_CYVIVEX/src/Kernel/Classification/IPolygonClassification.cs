/*
 * Geography classification that adds a polygon's fill colour and fill transparency, both as
 * nullable integers.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IPolygonClassification : IGeographyClassification, ICollectableClassification, IClassification
    {
        bool TryGetFillColor(IContent content, out int? fillColor);
        bool TryGetFillTransparency(IContent content, out int? fillTransparency);
    }
}
