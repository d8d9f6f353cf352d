/*
 * Extends the geography classification for polygons with a fill color and a fill transparency,
 * both read as nullable integers.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IPolygonClassification : IGeographyClassification
    {
        bool TryGetFillColor(IContent content, out int? fillColor);
        bool TryGetFillTransparency(IContent content, out int? fillTransparency);
    }
}
