/*
 * Exposes a group number and an order number for sorting items.
 */
namespace CYVIVEX.Kernel.Classification
{
    public interface ISortedItem
    {
        int GROUPID { get;  }
        int ORDERID { get; }
    }
}
