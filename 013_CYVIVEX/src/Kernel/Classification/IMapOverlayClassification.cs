/*
 * File document classification for a map overlay, reading its centre location, its width in
 * metres, its clockwise rotation in degrees and its z-level.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IMapOverlayClassification : IFileDocumentClassification, IDocumentClassification, IClassification
    {
        bool TryGetLocationCenter(IContent content, out GeoInformation locationCenter);
        bool TryGetWidthInMeters(IContent content, out double width);
        bool TryGetRotationClockWiseInDegrees(IContent content, out double rotation);
        bool TryGetZLevel(IContent content, out int zLevel);
    }
}
