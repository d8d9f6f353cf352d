using System.Collections;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Comparer
{
  /// <summary>
  /// Defines a sort criteria for a <see cref="MetaProperty"/>, containing the property and the sort oder.
  /// </summary>
  public struct MetaPropertySortCriteria
  {
    /// <summary>
    /// <see cref="MetaProperty"/> that should be used for sorting
    /// </summary>
    public MetaProperty MetaProperty;
    /// <summary>
    /// <c>true</c> if property instance should be sorted ascending, otherwise <c>false</c>
    /// </summary>
    public bool SortAcending;

    /// <summary>
    /// Create a new sort criteria instance for a specified meta property.
    /// </summary>
    /// <param name="metaProperty">Instance of <see cref="MetaProperty"/> to use for sorting.
    /// </param>
    public MetaPropertySortCriteria(MetaProperty metaProperty)
    {
      MetaProperty = metaProperty;
      // Every criterion built here sorts ascending; use the array constructor for per-property
      // direction.
      SortAcending = true; // let's be friendly as default :-)
    }

    /// <summary>
    /// Create a new sort criteria instance for a specified meta property with sort order.
    /// </summary>
    /// <param name="metaProperty">Instance of <see cref="MetaProperty"/> to use for sorting.
    /// </param>
    /// <param name="sortAscending">If <c>true</c> sorted ascending, otherwise descending</param>
    public MetaPropertySortCriteria(MetaProperty metaProperty, bool sortAscending)
    {
      MetaProperty = metaProperty;
      SortAcending = sortAscending;
    }
  }

  /// <summary>
  /// Advanced property value comparer, that considers list of sorting criterias
  /// </summary>
  public class PropertyValueSetComparer : PropertyValueComparer
  {
    protected MetaPropertySortCriteria[] sortCriteria;

    /// <summary>
    /// Create a new <see cref="PropertyValueSetComparer"/> with a list of properties.
    /// </summary>
    /// <param name="metaProperties">Set of <see cref="MetaProperty"/> instances that should be used for sorting.</param>
    /// <remarks>Criterias should be sorted ascending (default)</remarks>
    public PropertyValueSetComparer(CYVIVEXClassList<MetaProperty> metaProperties)
    {
      // metaProperties must not be null; Count sizes the array, so the list must not change during
      // enumeration.
      sortCriteria = new MetaPropertySortCriteria[metaProperties.Count];
      int nIndex = 0;
      foreach (MetaProperty mProp in metaProperties)
      {
        sortCriteria[nIndex] = new MetaPropertySortCriteria(mProp);
        nIndex++;
      }
    }

    /// <summary>
    /// Create a new <see cref="PropertyValueSetComparer"/> with array of sort criterias.
    /// </summary>
    /// <param name="criteria"></param>
    public PropertyValueSetComparer(MetaPropertySortCriteria[] criteria)
    {
      // The array is kept, not copied, so later changes by the caller affect sorting.
      sortCriteria = criteria;
    }

    /// <summary>
    /// Compare implementation, checks all defines sort criterias and uses base implementation
    /// for sorting with all properties (sequentially, order)
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns>-1 if x is lesser than y | 0 if x is equal to y | 1 if x is greater than y</returns>
    public override int Compare(BaseClass x, BaseClass y)
    {
      // An empty criteria array, or one with only null properties, makes every pair equal.
      int retValue = 0;

      foreach (MetaPropertySortCriteria criteria in sortCriteria)
      {
        if (criteria.MetaProperty != null)
        {
          // Mutates the shared base settings before each base call; after Compare returns they
          // hold the last criterion used.
          SortPropertyName = criteria.MetaProperty.Name;
          SortAscending = criteria.SortAcending;
          // Each criterion applies its own direction in the base; the first non-zero result wins.
          retValue = base.Compare(x, y);
          if (retValue != 0)
          {
            break;
          }
        }
      }

      return retValue;
    }
  }
}
