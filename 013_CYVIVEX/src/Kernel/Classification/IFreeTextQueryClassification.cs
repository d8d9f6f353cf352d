/*
 * Query classification that stores a free-text search string on a content object.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface IFreeTextQueryClassification : IQueryClassification, IClassification
    {
        void SetFreeText(IContent content, string freeText);
    }
}
