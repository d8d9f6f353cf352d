namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content that contains other objects.
    /// </summary>
    public interface IObjectContainerClassification : IClassification
    {
    }
}
