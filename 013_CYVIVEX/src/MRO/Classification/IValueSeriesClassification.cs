/*
 * Tries to read the value series of content as a single string.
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
