/*
 * Collectable classification reading a geography shape's line colour, width and type, its points
 * as the V252 Geography DTO, and its z-level, each through a bool-returning Try getter.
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
