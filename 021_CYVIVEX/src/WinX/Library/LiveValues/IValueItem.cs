namespace CYVIVEX.WinX.Library.LiveValues
{
    /// <summary>
    /// Describes a generic value item.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IValueItem<T> : ILiveValueItem
    {
        /// <summary>
        /// Typed value of the item.
        /// </summary>
        T Value { get; }
    }
}
