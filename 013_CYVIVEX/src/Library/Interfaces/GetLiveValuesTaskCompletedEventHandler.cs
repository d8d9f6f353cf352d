/*
 * Handler receiving the sender and the live value items of a completed task.
 */
using System.Collections.Generic;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.LiveValues;

namespace CYVIVEX.Library.Interfaces
{
    public delegate void GetLiveValuesTaskCompletedEventHandler(object sender, IList<ILiveValueItem> items);
}
