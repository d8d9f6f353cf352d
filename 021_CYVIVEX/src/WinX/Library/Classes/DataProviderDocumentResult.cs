using System;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// A document's bytes as the data provider returned them; Result is null while LoadData is
    /// set (the bytes are still being downloaded).
    /// </summary>
    public class DataProviderDocumentResult : IDataProviderResult
    {
        public Guid Sender { get; set; }

        public bool LoadData { get; set; }

        public Guid DocumentId { get; set; }

        public byte[] Result { get; set; }
    }
}
