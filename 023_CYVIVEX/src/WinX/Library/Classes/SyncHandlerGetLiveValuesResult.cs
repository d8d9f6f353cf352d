using System.Collections.Generic;
using CYVIVEX.WinX.Library.LiveValues;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// Result of reading live values: the values the service returned for the task's keys.
    /// </summary>
    public class SyncHandlerGetLiveValuesResult : SyncHandlerResult
    {
        public List<ILiveValueItem> Values { get; set; }
    }
}
