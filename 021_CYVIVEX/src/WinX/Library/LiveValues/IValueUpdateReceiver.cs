using System;

namespace CYVIVEX.WinX.Library.LiveValues
{
    /// <summary>
    /// Describes a receiver for value changes.
    /// </summary>
    public interface IValueUpdateReceiver
    {
        /// <summary>
        /// ID tells receivers apart when they listen to the same DataPoint.
        /// </summary>
        Guid ID { get; }
        ILiveValueKey DataPoint { get; }

        void ValueChangedCallBack(ILiveValueItem value);
    }


    /// <summary>
    /// Describes a generic receiver for value changes.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IGenericValueUpdateReceiver<T>: IValueUpdateReceiver
    {
        /// <summary>
        /// Typed form of the callback.
        /// </summary>
        void ValueChangedCallBack(IValueItem<T> value);
    }
}
