using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Comparationutil for values that can be null
    /// </summary>
    public class DataComparationUtil
    {
        /// <summary>
        /// Checks if two Lists of the same type are identically value equal, content can be null but not
        /// the lists themselves; need to be valid lists.
        /// </summary>
        /// <typeparam name="T">Same Typ constraint.</typeparam>
        /// <param name="a">First List</param>
        /// <param name="b">Second List</param>
        /// <returns></returns>
        public static bool CompareList<T>(IList<T> a, IList<T> b)
        {
            // Compares regardless of order but counts duplicates: each element of a removes one
            // equal element from a copy of b. E.g. [x, x, y] against [x, y, y] is false. Two nulls
            // give true; exactly one null gives false.
            if (a != null && b != null)
            {
                List<T> toCheck = b.ToList();

                foreach (T content in a)
                {
                    int index = toCheck.IndexOf(content);
                    if (index >= 0 && !Equals(toCheck[index], content))
                        return false;
                    if (!toCheck.Remove(content))
                        return false;
                }
                // Anything left in the copy means b had extra elements.
                if(toCheck.Count != 0)
                    return false;
            }
            else
            {
                if (a != null || b != null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Basic Equals method not assuming values are not null; used because 
        /// the as an order based comparison is used in all cases.
        /// </summary>
        /// <param name="val1">First Value</param>
        /// <param name="va2">Second Value</param>
        /// <returns>Equality</returns>
        public static bool Equals(object val1, object va2)
        {
            // Null equals only null; otherwise val1's own Equals decides.
            if (val1 != null)
                return val1.Equals(va2);
            else
                return va2 == null;
        }
    }
}
