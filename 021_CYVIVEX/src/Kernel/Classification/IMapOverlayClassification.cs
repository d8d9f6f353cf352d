/*
 * Declares a file-document classification for map overlays that reads how an overlay is placed:
 * its center location, its width in meters, its clockwise rotation in degrees and its integer
 * z-level.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IMapOverlayClassification : IFileDocumentClassification
    {
        bool TryGetLocationCenter(IContent content, out GeoInformation locationCenter);
        bool TryGetWidthInMeters(IContent content, out double width);
        bool TryGetRotationClockWiseInDegrees(IContent content, out double rotation);
        bool TryGetZLevel(IContent content, out int zLevel);
    }
}
