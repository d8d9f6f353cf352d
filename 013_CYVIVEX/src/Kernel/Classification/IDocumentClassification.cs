namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Content that is a document of any kind (file, url, text).
    /// </summary>
    public interface IDocumentClassification : IClassification
    {
    }
}
