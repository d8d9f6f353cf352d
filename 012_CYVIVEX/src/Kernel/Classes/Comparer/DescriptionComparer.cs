/*
 * Orders BaseClass objects by Description, with a missing description sorting before any present
 * one.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel.Classes.DataObjects;

namespace CYVIVEX.Kernel.Classes.Comparer
{
    class DescriptionComparer : IComparer<BaseClass>
    {
        /// <summary>
        /// A null object on either side, or two null descriptions, leaves the result at 0. For
        /// example, description "B" against null gives 1, and null against "B" gives -1.
        /// </summary>
        public int Compare(BaseClass x, BaseClass y)
        {
            int result = 0;

            if (x != null && y != null)
            {
                if (x.Description != null && y.Description != null)
                {
                    result = x.Description.CompareTo(y.Description);
                }
                else if (x.Description != null && y.Description == null)
                {
                    result = 1;
                }
                else if (x.Description == null && y.Description != null)
                {
                    result = -1;
                }
            }

            return result;
        }
    }
}
