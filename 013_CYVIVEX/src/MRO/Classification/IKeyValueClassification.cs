/*
 * Classification that tries to read an integer key from content.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.MRO.Classification
{
    public interface IKeyValueClassification:IClassification
    {
        bool TryGetKey(IContent content, out int key);
    }
}
