using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// Meta definitions a data provider request returned.
    /// </summary>
    public class DataProviderMetaDefinitionResult : IDataProviderResult
    {
        public Guid Sender { get; set; }

        public bool LoadData { get; set; }

        public IList<IMetaDefinition> ResultList { get; set; }
    }
}
