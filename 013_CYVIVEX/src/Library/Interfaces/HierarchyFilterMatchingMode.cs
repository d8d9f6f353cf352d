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

        // Names the hierarchy filter (017) uses for the same modes.
        Beginning = StartsWith,
        Includes = Contains
    }
}
