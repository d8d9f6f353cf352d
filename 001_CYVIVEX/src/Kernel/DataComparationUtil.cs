/*
 * Compares two lists as unordered multisets and offers a null-tolerant equality helper. The DTO
 * Equals methods use CompareList so that the order of array elements does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace CYVIVEX.Kernel
{
    public class DataComparationUtil
    {
        public DataComparationUtil() { }

        /// <summary>
        /// Works on a copy of b so the caller's list is untouched. Each element of a must find and
        /// remove one match in the copy, and the copy must end up empty. Example: a=[1,1,2] and
        /// b=[1,2,2]: the first 1 and the 2 are removed, the second 1 is not found, so the result
        /// is false. Two nulls compare equal; one null against a list does not.
        /// </summary>
        public static Boolean CompareList<T>(IList<T> a, IList<T> b)
        {
            if (a != null && b != null)
            {
                List<T> cl = b.ToList();
                foreach (T t in a)
                {
                    int index = cl.IndexOf(t);
                    if (index >= 0)
                    {
                        if (!Equals(cl[index], t)) return false;
                    }
                    // Remove takes out only one occurrence, so duplicates have to be matched one
                    // for one.
                    if (!cl.Remove(t)) return false;

                }
                if (cl.Count > 0) return false;
            }
            else
            {
                if (a != null || b != null) return false;
            }
            return true;
        }

        /// <summary>
        /// A null first value is equal only to a null second value; otherwise the first value's own
        /// Equals decides.
        /// </summary>
        public static bool Equals(object val1, object va2)
        {
            if (val1 != null)
            {
                return val1.Equals(va2);
            }
            else
            {
                return (va2 == null);
            }
        }
    }
}
