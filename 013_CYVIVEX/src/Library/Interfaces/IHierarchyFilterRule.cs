/*
 * Describes one filter rule: a property name, a value and a matching mode.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface IHierarchyFilterRule
    {
        string PropertyName { get; set; }
        string Value { get; set; }
        HierarchyFilterMatchingMode MatchingMode { get; set; }
    }
}
