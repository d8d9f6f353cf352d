namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content that the hierarchy filter can hide.
    /// </summary>
    public interface IHierarchyFilterableClassification : IClassification
    {
    }
}
