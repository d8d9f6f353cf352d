using System;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// A content the service created, as the data provider announces it: the stored object and the id it had locally before.
    /// </summary>
    public class DataProviderCreateResult : IDataProviderResult
    {
        public Guid Sender { get; set; }

        public bool LoadData { get; set; }

        public IWinXContent Result { get; set; }

        public Guid OldID { get; set; }
    }
}
