namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// File document that is shown as a popup.
    /// </summary>
    public interface IPopUpFIleDocumentClassification : IFileDocumentClassification, IClassification
    {
    }
}
