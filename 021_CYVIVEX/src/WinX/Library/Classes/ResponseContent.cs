/*
 * Pairs a content with a DataServiceError as one response; both are plain settable properties with
 * no checks between them.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class ResponseContent : IResponseContent
    {
        #region IResponseContent Members

        public IContent Content { get; set; }

        public DataServiceError ServiceError { get; set; }

        #endregion
    }
}
