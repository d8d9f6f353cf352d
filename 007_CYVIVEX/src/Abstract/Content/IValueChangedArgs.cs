using System;

namespace CYVIVEX.Abstract.Content
{
    /// <summary>
    /// The untyped view of a value change, as handlers of any property receive it.
    /// </summary>
    public interface IValueChangedArgs
    {
    }

    /// <summary>
    /// OldValue is the value before this change and OriginalValue the one before any change. Index
    /// is null when the whole value changed, not one indexed entry.
    /// </summary>
    public interface IValueChangedArgs<T> : IValueChangedArgs
    {
        T OldValue { get; }
        T OriginalValue { get; }
        T Value { get; }
        Int32? Index { get; }
    }
}
