using System;
using System.Collections.Generic;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// Content objects a data provider request returned (or an update announced), with the kind of
    /// content, the object the request started from and the load state.
    /// </summary>
    public class DataProviderContentResult : IDataProviderResult
    {
        public Guid Sender { get; set; }

        public bool LoadData { get; set; }

        public ContentType ContentType { get; set; }

        public IList<IWinXContent> ResultList { get; set; }

        public Guid StartingPoint { get; set; }

        public int State { get; set; }
    }
}
