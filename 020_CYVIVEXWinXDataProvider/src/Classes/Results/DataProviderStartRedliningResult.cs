using System;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// A started redlining: the document's bytes (Result), the document it started on and the redlining object the
    /// redlining manager made for it.
    /// </summary>
    public class DataProviderStartRedliningResult : DataProviderDocumentResult
    {
        public Guid ParentDocumentObjectID { get; set; }

        public IWinXContent RedliningDocumentObject { get; set; }
    }
}
