namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content that is a query object (its children are the query results).
    /// </summary>
    public interface IQueryClassification : IClassification
    {
    }
}
