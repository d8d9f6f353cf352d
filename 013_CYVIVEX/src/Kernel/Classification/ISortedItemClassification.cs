/*
 * Reads a sorted item's integer group ID and order ID from the content.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public interface ISortedItemClassification : IClassification
    {
        bool TryGetGroupID(IContent content, out int groupID);
        bool TryGetOrderID(IContent content, out int orderID);
    }
}
