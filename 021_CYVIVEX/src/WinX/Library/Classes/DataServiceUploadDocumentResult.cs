/*
 * Pairs a task Guid with its response content, as a settable IDataServiceUploadDocumentResult with
 * no logic.
 */
using System;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class DataServiceUploadDocumentResult : IDataServiceUploadDocumentResult
    {
        public System.Guid TaskID { get; set; }

        public CYVIVEX.WinX.Library.Interfaces.IResponseContent Result { get; set; }
    }
}
