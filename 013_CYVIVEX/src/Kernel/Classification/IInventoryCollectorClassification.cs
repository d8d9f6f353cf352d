namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content that collects inventory objects.
    /// </summary>
    public interface IInventoryCollectorClassification : ICollectableClassification, IClassification
    {
    }
}
