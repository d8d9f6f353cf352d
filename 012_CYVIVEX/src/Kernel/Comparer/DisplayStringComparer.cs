/*
 * Orders BaseClass instances by DisplayString, treating null as smaller than any instance.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel.Comparer
{
    /// <summary>
    /// Compares <see cref="BaseClass"/>es based on their .DisplayString
    /// </summary>
    public class DisplayStringComparer : IComparer<BaseClass>
    {
        public int Compare(BaseClass x, BaseClass y)
        {
            // Two null arguments keep 0, so they compare as equal.
            int ret = 0;
            if (x != null && y != null)
            {
                // string.CompareTo compares using the current culture, so the order can differ
                // between cultures.
                ret = x.DisplayString.CompareTo(y.DisplayString);
            }
            else if (x != null && y == null)
            {
                ret = 1;
            }
            else if (x == null && y != null)
            {
                ret = -1;
            }
            return ret;
        }
    }
}
