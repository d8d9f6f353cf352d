/*
 * Upload result: the inherited TaskID plus the service's IResponseContent.
 */
namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IDataServiceUploadDocumentResult : IDataServiceDocumentResult
    {
        IResponseContent Result { get; set; }
    }
}
