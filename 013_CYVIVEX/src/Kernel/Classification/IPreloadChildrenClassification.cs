namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content whose children are loaded together with it.
    /// </summary>
    public interface IPreloadChildrenClassification : IClassification
    {
    }
}
