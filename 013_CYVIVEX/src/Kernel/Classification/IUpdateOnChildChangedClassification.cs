namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content that is updated when one of its children changes.
    /// </summary>
    public interface IUpdateOnChildChangedClassification : ICollectableClassification, IClassification
    {
    }
}
