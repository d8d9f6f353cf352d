/*
 * Orders BaseClass objects by Name, with null names first, and breaks ties through
 * DescriptionComparer.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel.Classes.DataObjects;

namespace CYVIVEX.Kernel.Classes.Comparer
{
    /// <summary>
    /// The sorting of business object by name and description.
    /// </summary>
    public class NameComparer : IComparer<BaseClass>
    {
        /// <summary>
        /// If either object is null, the result is 0 and no tie-break runs.
        /// </summary>
        public int Compare(BaseClass x, BaseClass y)
        {
            int result = 0;

            if (x != null && y != null)
            {
                if (x.Name != null && y.Name != null)
                {
                    result = x.Name.CompareTo(y.Name);
                }
                else if (x.Name != null && y.Name == null)
                {
                    result = 1;
                }
                else if (x.Name == null && y.Name != null)
                {
                    result = -1;
                }

                // A tie means equal names or two null names. For example, two objects named "Item"
                // with descriptions "a" and "b" get a negative result from the description step.
                if (result == 0)
                {
                    DescriptionComparer descComapre = new DescriptionComparer();
                    result = descComapre.Compare(x, y);
                }
            }

            return result;
        }
    }
}
