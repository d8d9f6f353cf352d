namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content that takes part in an inventory.
    /// </summary>
    public interface IInventoryClassification : IClassification
    {
    }
}
