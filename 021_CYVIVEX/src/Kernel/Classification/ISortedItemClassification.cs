/*
 * Declares reading two integer keys from a content object: a group ID and an order ID, as used by
 * sorted items.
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
