namespace CYVIVEX.WinX.Library.LiveValues
{
    /// <summary>
    /// Describes the functions of a live value provider into the WinX UI. We don't access the sync handler directly to take
    /// advantage of caching and other means of user interface centered features.
    /// </summary>
    public interface ILiveValueDataProvider
    {
        /// <summary>
        /// Returns the current item for the receiver's data point; later values arrive through
        /// ValueChangedCallBack.
        /// </summary>
        ILiveValueItem RegisterForValueUpdates(IValueUpdateReceiver receiver);
        /// <summary>
        /// Call it when the receiver goes away so no callbacks reach it.
        /// </summary>
        void UnRegisterForValueUpdates(IValueUpdateReceiver receiver);
    }
}
