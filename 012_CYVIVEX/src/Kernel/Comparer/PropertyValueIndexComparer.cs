/*
 * Sorts BaseClass items by one element of an indexed property value, chosen by Index. Null
 * handling, the Guid case and the sort direction come from PropertyValueComparer.Compare, and only
 * the lookup of the sort value is replaced. Index stays 0 unless the four-argument constructor
 * sets it.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Comparer
{
  /// <summary>
  /// Comparer that supports access to property value by index
  /// </summary>
  public class PropertyValueIndexComparer : PropertyValueComparer, IComparer<BaseClass>
  {
    protected int Index { get; set; }

    public PropertyValueIndexComparer()
      : base()
    {
    }

    public PropertyValueIndexComparer(string propertyName)
      : base(propertyName)
    {
    }

    public PropertyValueIndexComparer(string propertyName, bool ascending)
      : base(propertyName, ascending)
    {
    }

    public PropertyValueIndexComparer(string propertyName, bool ascending, int index)
          : this(propertyName, ascending)
    {
      Index = index;
    }

    protected override bool TryGetSortIdForViewItem(BaseClass item, string propertyName, out IComparable sortValue)
    {
      sortValue = null;

      BaseProperty property = null;
      if (item.TryGetProperty(propertyName, out property))
      {
        // When TryGetValue at Index succeeds, its value replaces the one from GetValue(Index).
        object o = property.GetValue(Index);
        object indexO;
        if (item.TryGetValue(propertyName, Index, out indexO))
          o = indexO;

        // Properties with a selective list sort by the display string of SelectedItem, or by an
        // empty string when nothing is selected, whatever Index is.
        if (property.SelectiveList != null)
        {
          sortValue = property.SelectedItem == null ? "" : property.SelectedItem.DisplayString;
          return true;
        }

        IComparable co = o as IComparable;
        if (co != null)
        {
          sortValue = co;
          return true;
        }
      }

      return false;
    }
  }
}
