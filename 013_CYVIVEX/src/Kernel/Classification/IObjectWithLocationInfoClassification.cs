/*
 * Reads a content's location information as a description string.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IObjectWithLocationInfoClassification : IClassification
    {
        bool TryGetLocationInfo(IContent content, out string locationDescription);
    }
}
