/*
 * One line of filter data, stored as a list of strings.
 */
using System.Collections.Generic;

namespace CYVIVEX.Utility.HierarchyFiltering.Settings
{
    public class HierarchyFilterDataLine
    {
        public List<string> Items { get; set; }
    }
}
