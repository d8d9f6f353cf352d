using System;
using System.Collections.Generic;

using CYVIVEX.Content;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel.Comparer
{
  /// <summary>
  /// Compares two <see cref="ContentClass"/> instances that handle <see cref="ISortedItem"/> interface and and display string orders.
  /// </summary>
  public class SortedItemComparer : IComparer<ContentClass>
  {
    /// <summary>
    /// For internal use only.
    /// </summary>
    public static Guid SYSCLS_SORTEDITEM_METACLASS_UID = new Guid("1da5fd30-ca81-40db-b43a-57e914075261");

    /// <summary>
    /// Compares x and y by GroupID/OrderID and name.
    /// </summary>
    /// <returns>-1 if x is lesser than y | 0 if x is equal to y | 1 if x is greater than y</returns>
    /// <exception cref="ArgumentNullException">Thrown if x OR y are null or base class is null</exception>
    public int Compare(ContentClass x, ContentClass y)
    {
      if (x == null || y == null)
      {
        throw new ArgumentNullException("Connot compare object that is null or who's metaclass is null.");
      }

      int iValue = 0;
      // ISortedItem instances always sort before other items, whichever side they are on.
      ISortedItem sorted = x as ISortedItem;
      if (sorted != null)
      {
        ISortedItem sortedY = y as ISortedItem;
        if (sortedY == null)
        {
          return -1;
        }

        // Group id ranks first, then order id; ties fall through to display strings.
        iValue = CompareGroupAndOrderID(sorted, sortedY);
      }
      else if (y is ISortedItem)
      {
        return 1;
      }

      if (iValue == 0)
      {
        // Display strings decide for two non-sorted items and for sorted items with equal group
        // and order ids.
        DisplayStringsComparer stringComparer = new DisplayStringsComparer();
        iValue = stringComparer.Compare(x, y);
      }

      return iValue;
    }

    private int CompareGroupAndOrderID(ISortedItem x, ISortedItem y)
    {
      int compareValue = 0;
      // Both arguments are already non-null when called from Compare.
      if (x != null && y != null)
      {
        compareValue = x.GROUPID.CompareTo(y.GROUPID);
        if (compareValue == 0)
        {
          compareValue = x.ORDERID.CompareTo(y.ORDERID);
        }
      }
      return compareValue;
    }
  }
}
