namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content after whose creation the view stays where it is.
    /// </summary>
    public interface IRemainAtCreationClassification : IClassification
    {
    }
}
