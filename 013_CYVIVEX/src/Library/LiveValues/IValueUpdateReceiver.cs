/*
 * Receiver with its own ID, the data point it watches and an untyped change callback.
 */
using System;

namespace CYVIVEX.Library.LiveValues
{
    public interface IValueUpdateReceiver
    {
        Guid ID { get; }

        ILiveValueKey DataPoint { get; }
        void ValueChangedCallBack(ILiveValueItem value);
    }
}
