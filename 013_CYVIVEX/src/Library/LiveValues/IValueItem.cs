/*
 * Live value item with a typed, read-only Value.
 */
namespace CYVIVEX.Library.LiveValues
{
    public interface IValueItem<T>:ILiveValueItem
    {
        T Value { get; }
    }
}
