namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// File document that comes with a thumbnail.
    /// </summary>
    public interface IThumbnailedFileClassification : IFileDocumentClassification, IClassification
    {
    }
}
