/*
 * Result type of Commit, CreateChild and UploadDocument: the content plus a service error value.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Enum;

namespace CYVIVEX.Library.Interfaces
{
    public interface IResponseContent
    {
        IContent Content { get; set; }
        DataServiceError ServiceError { get; set; }
    }
}
