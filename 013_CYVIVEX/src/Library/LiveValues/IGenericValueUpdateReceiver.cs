/*
 * Typed receiver that adds a callback taking an IValueItem<T>.
 */
namespace CYVIVEX.Library.LiveValues
{
    public interface IGenericValueUpdateReceiver<T>: IValueUpdateReceiver
    {
        void ValueChangedCallBack(IValueItem<T> value);
    }
}
