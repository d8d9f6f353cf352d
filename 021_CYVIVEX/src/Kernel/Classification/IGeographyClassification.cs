/*
 * Declares a collectable classification that reads how a geography item is drawn from a content
 * object: its line color, width and type, its set of points and its z-level. Most outputs are
 * nullable, so a value can be missing.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service.DTO.V252;

namespace CYVIVEX.Kernel.Classification
{
    public interface IGeographyClassification : ICollectableClassification, IClassification
    {
        bool TryGetLineColor(IContent content, out int? lineColor);
        bool TryGetLineWidth(IContent content, out int? lineWidth);
        bool TryGetLineType(IContent content, out GeographyLineType? lineType);
        bool TryGetPoints(IContent content, out CYVIVEX.Service.DTO.V252.Geography points);
        bool TryGetZLevel(IContent content, out int? zLevel);
    }
}
