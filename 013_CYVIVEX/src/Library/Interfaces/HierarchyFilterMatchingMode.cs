namespace CYVIVEX.Library.Interfaces
{
    /// <summary>
    /// Selects how a hierarchy filter value is compared.
    /// </summary>
    public enum HierarchyFilterMatchingMode
    {
        Equals = 0,
        StartsWith = 1,
        Contains = 2,
        RegEx = 3,
        Beginning = StartsWith,
        Includes = Contains
    }
}
