namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content whose documents are shown when it is opened.
    /// </summary>
    public interface IShowDocumentsClassification : IClassification
    {
    }
}
