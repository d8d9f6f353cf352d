namespace CYVIVEX.Data
{
    /// <summary>
    /// Provides view name creation; views are named like tables, with view prefixes.
    /// </summary>
    public interface IViewNameManager : ITableNameManager
    {
    }
}
