namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// File document that holds a redlined copy of another document.
    /// </summary>
    public interface IRedLinedFileDocumentClassification : IFileDocumentClassification, IClassification
    {
    }
}
