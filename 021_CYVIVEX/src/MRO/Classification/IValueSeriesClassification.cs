/*
 * Declares reading a content object's series of values as one string.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
    public interface IValueSeriesClassification : IClassification
    {
        bool TryGetValues(IContent content, out string values);
    }
}
