using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Comparer
{
  /// <summary>
  /// Standard IComparer for <see cref="BaseClass"/> implementation.
  /// Use this comparer for comparing classes by <see cref="BaseClass.DisplayStrings"/>(Name only).
  /// </summary>
  public class DisplayStringsComparer : IComparer<BaseClass>
  {
    /// <summary>
    /// Compare x and y by <see cref="BaseClass.DisplayStrings"/>
    /// </summary>
    /// <returns>-1 if x is lesser than y | 0 if x is equal to y | 1 if x is greater than y</returns>
    /// <exception cref="ArgumentNullException">Thrown if x OR y are null</exception>
    public int Compare(BaseClass x, BaseClass y)
    {
      if (x == null || y == null)
      {
        throw new ArgumentNullException("Connot compare object that is null.");
      }

      // Walks the shorter array only; a pair of equal prefixes is decided by array length at the
      // end, so {"A"} sorts before {"A","B"}.
      int retValue = 0;
      int nMinIndex = Math.Min(x.DisplayStrings.Length, y.DisplayStrings.Length);
      for (int i = 0; i < nMinIndex; i++)
      {
        // An empty y entry ends the comparison at once: x with a non-empty entry sorts after y,
        // and both empty counts as equal even if later entries differ.
        if (string.IsNullOrEmpty(y.DisplayStrings[i]))
        {
          if (!string.IsNullOrEmpty(x.DisplayStrings[i]))
          {
            retValue = 1;
          }
          return retValue;
        }

        // An empty x entry against a non-empty y entry sorts x first.
        if (string.IsNullOrEmpty(x.DisplayStrings[i]))
        {
          retValue = -1;
          break;
        }

        // Uses culture-sensitive string.CompareTo, so the result depends on the current culture.
        retValue = x.DisplayStrings[i].CompareTo(y.DisplayStrings[i]);
        if (retValue != 0)
        {
          break;
        }
      }

      if (retValue == 0)
      {
        retValue = x.DisplayStrings.Length.CompareTo(y.DisplayStrings.Length);
      }

      return retValue;
    }
  }
}
