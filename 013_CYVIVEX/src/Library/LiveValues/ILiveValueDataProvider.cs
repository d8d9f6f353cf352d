/*
 * Registering a receiver returns an ILiveValueItem; unregistering takes the same receiver.
 */
namespace CYVIVEX.Library.LiveValues
{
    public interface ILiveValueDataProvider
    {
        ILiveValueItem RegisterForValueUpdates(IValueUpdateReceiver receiver);

        void UnRegisterForValueUpdates(IValueUpdateReceiver receiver);
    }
}
