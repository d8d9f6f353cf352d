/*
 * One filter rule: a property name, a value to compare and the matching mode applied.
 */
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Utility.HierarchyFiltering.Settings
{
    public class HierarchyFilterRule
    {
        public string PropertyName { get; set; }
        public string Value { get; set; }
        public HierarchyFilterMatchingMode MatchingMode { get; set; }
    }
}
