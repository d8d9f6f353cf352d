using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Comparer
{
  /// <summary>
  /// Implementation of the <see cref="IComparer{MetaProperty}"/> interface.
  /// <para>Initialized by a <see cref="MetaClass"/> instance to prefer paint order sorting order for System-properties.</para>
  /// </summary>
  public class MetaPropertyComparer : IComparer<MetaProperty>, IComparer<BaseClass>
  {
    /// <summary>
    /// Gives access to the MetaClass that is bound to this instance.
    /// Used for paint order evaluation.
    /// </summary>
    protected MetaClass MetaClass { get; set; }

    /// <summary>
    /// Create a new instance of this class with a MetaClass.
    /// This instance will use paint order sorting to compare MetaProperties with types derived from <see cref="SystemMetaProperty"/>.
    /// <para>For ordering of other classes, the class default implementation is used.</para>
    /// </summary>
    /// <param name="mClass">Holds the MetaClass with, the ordering that should be used.</param>
    public MetaPropertyComparer(MetaClass mClass)
    {
      MetaClass = mClass;
    }

    /// <summary>
    /// Returns the order ID for a <see cref="MetaProperty"/>.
    /// <para><see cref="SystemMetaProperty"/> will use the paint order, other properties use <see cref="MetaProperty.OrderID"/>.</para>
    /// </summary>
    /// <returns>Order id</returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="mProp"/> is null</exception>
    protected virtual int MetaPropertyOrderID(MetaProperty mProp)
    {
      // System properties take their order from the bound MetaClass, so the same property can rank
      // differently under another MetaClass.
      int id;

      if (mProp == null)
      {
        throw new ArgumentNullException();
      }

      SystemMetaProperty sysMProp = mProp as SystemMetaProperty;
      if (sysMProp != null)
      {
        // MetaClass may be null if the constructor was given null; what PoolOrderID does then is
        // decided there.
        id = sysMProp.PoolOrderID(MetaClass);
      }
      else
      {
        id = mProp.OrderID;
      }
      return id;
    }

    /// <summary>
    /// Compares two <see cref="BaseClass"/> instances by <see cref="MetaProperty"/>.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns>-1 if x is lesser than y | 0 if x is equal to y | 1 if x is greater than y</returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="x"/> OR <paramref name="y"/> are null</exception>
    /// <exception cref="ArgumentException">Thrown if <paramref name="x"/> OR <paramref name="y"/> are not <see cref="MetaProperty"/> types</exception>
    public virtual int Compare(BaseClass x, BaseClass y)
    {
      // Only MetaProperty instances can be ordered here; any other BaseClass throws
      // ArgumentException rather than falling back to another order.
      if (x != null && y != null)
      {
        MetaProperty propX = x as MetaProperty;
        MetaProperty propY = y as MetaProperty;
        if (propX != null && propY != null)
        {
          return Compare(propX, propY);
        }

        throw new ArgumentException();
      }

      throw new ArgumentNullException();
    }

    /// <summary>
    /// Compares two <see cref="MetaProperty"/> instances.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns>-1 if x is lesser than y | 0 if x is equal to y | 1 if x is greater than y</returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="x"/> OR <paramref name="y"/> are null</exception>
    public virtual int Compare(MetaProperty x, MetaProperty y)
    {
      if (x != null && y != null)
      {
        int orderX = MetaPropertyOrderID(x);
        int orderY = MetaPropertyOrderID(y);

        // Order ids decide first; equal ids fall back to ordinal-free, culture-sensitive name
        // order so the sort stays deterministic for distinct names.
        int retValue = orderX.CompareTo(orderY);
        if (retValue == 0)
        {
          // still same... use simple name order as fallback value
          retValue = x.Name.CompareTo(y.Name);
        }
        return retValue;
      }

      throw new ArgumentNullException();
    }
  }
}
