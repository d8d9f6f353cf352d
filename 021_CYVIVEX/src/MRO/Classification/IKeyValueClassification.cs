/*
 * Declares reading an integer key from a content object.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
    public interface IKeyValueClassification : IClassification
    {
        bool TryGetKey(IContent content, out int key);
    }
}
