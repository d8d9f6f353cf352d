using CYVIVEX.Content;

using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Comparer
{
  /// <summary>
  /// Implementation of the <see cref="IComparer"/> interface for <see cref="BaseClass"/>, considering the value of a defined <see cref="BaseProperty"/>.
  /// </summary>
  public class PropertyValueComparer : IComparer<BaseClass>
  {
    /// <summary>
    /// Property name the should be used for comparing the BaseClass-es
    /// </summary>
    public string SortPropertyName { get; set; }
    /// <summary>
    /// Set by the constructors and overwritten per criterion by PropertyValueSetComparer, which
    /// makes one instance unsafe to share across concurrent sorts.
    /// </summary>
    protected bool SortAscending { get; set; }

    /// <summary>
    /// Create a new <see cref="PropertyValueComparer"/>.
    /// </summary>
    public PropertyValueComparer()
    {
      SortAscending = true; // let's be friendly as default :-)
    }

    /// <summary>
    /// Create a new <see cref="PropertyValueComparer"/> with a initial <see cref="SortPropertyName"/>.
    /// </summary>
    /// <param name="propertyName">Name of the <see cref="BaseProperty"/> that should be used for sorting.</param>
    public PropertyValueComparer(string propertyName)
    {
      SortPropertyName = propertyName;

      SortAscending = true; // let's be friendly as default :-)
    }

    /// <summary>
    /// Create a new <see cref="PropertyValueComparer"/> with a specific sort direction.
    /// </summary>
    /// <param name="propertyName">>Name of the <see cref="BaseProperty"/> that should be used for sorting.
    /// </param>
    /// <param name="ascending"><c>true</c> (default) if sorted ascending, otherwise <c>false</c></param>
    public PropertyValueComparer(string propertyName, bool ascending)
    {
      SortPropertyName = propertyName;
      SortAscending = ascending;
    }

    /// <summary>
    /// Simple implementation that checks if the ViewModel is based on a BaseClass
    /// that holds a <see cref="BaseProperty"/> with a specific name.
    /// If so, the value of the <see cref="BaseProperty"/> is returned.
    /// </summary>
    /// <param name="item">Evaluated <see cref="BaseClass"/> item</param>
    /// <param name="propertyName">Name of property whose value is used for sorting</param>
    /// <param name="sortValue">sorting value</param>
    /// <returns><c>true</c> if property name could be resolved, otherwise <c>false</c></returns>
    protected virtual bool TryGetSortIdForViewItem(BaseClass item, string propertyName, out IComparable sortValue)
    {
      sortValue = null;

      BaseProperty property = null;
      // item must not be null; Compare checks this before calling.
      if (item.TryGetProperty(propertyName, out property))
      {
        // The value is read a second time inside try; any exception on the second lookup is
        // swallowed and the first value stays in use.
        object o = property.GetValue();
        try
        {
          BaseProperty gProp;
          if (item.TryGetProperty(propertyName, out gProp))
            o = gProp.GetValue();
        }
        catch { }

        // Properties with a selective list sort by the selected item's display string, with no
        // selection treated as an empty string so it sorts first.
        if (property.SelectiveList != null)
        {
          sortValue = property.SelectedItem == null ? "" : property.SelectedItem.DisplayString;
          return true;
        }

        // Values that are not IComparable, including null, report "not found".
        IComparable co = o as IComparable;
        if (co != null)
        {
          sortValue = co;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Standard compare method that uses <see cref="TryGetSortIdForViewItem"/> method to evaluate sorting values.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns>-1 if x is lesser than y | 0 if x is equal to y | 1 if x is greater than y</returns>
    public virtual int Compare(BaseClass x, BaseClass y)
    {
      int retVal = 0;

      // A null item or no property name leaves the result 0, so such pairs keep their relative
      // order only if the sort is stable.
      if (x != null && y != null && !String.IsNullOrEmpty(SortPropertyName))
      {
        bool foundProp;
        IComparable x_sortValue;
        IComparable y_sortValue;
        foundProp = TryGetSortIdForViewItem(x, SortPropertyName, out x_sortValue);
        bool foundProp2;
        foundProp2 = TryGetSortIdForViewItem(y, SortPropertyName, out y_sortValue);

        // When both sides have a value, a Guid on one side only counts as equal, because comparing
        // a Guid with another type would throw from CompareTo.
        if (foundProp && foundProp2 && (x_sortValue is Guid) != (y_sortValue is Guid))
        {
          retVal = 0;
        }
        else if (foundProp && foundProp2)
        {
          // Mixed non-Guid types, such as a string and an int, can still throw ArgumentException
          // from CompareTo.
          retVal = x_sortValue.CompareTo(y_sortValue);
        }
        else if (foundProp && !foundProp2)
        {
          // Items that have the sort value rank after items that lack it in ascending order.
          retVal = 1;
        }
        else if (!foundProp && foundProp2)
        {
          retVal = -1;
        }
        else
        {
          // Neither side has the value, so the items' own CompareTo decides.
          retVal = x.CompareTo(y);
        }
      }

      // Descending just negates; int.MinValue from a CompareTo would stay negative, though
      // CompareTo normally returns small values.
      return (SortAscending ? retVal : retVal * -1);
    }
  }
}
