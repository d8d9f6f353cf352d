using System;

namespace CYVIVEX.Abstract.Content
{
    /// <summary>
    /// Holds information about previous, current, and original values of a property.
    /// </summary>
    /// <typeparam name="T">the underlying type</typeparam>
    public class ValueChangedArgs<T> : EventArgs, IValueChangedArgs<T>
    {
        /// <summary>
        /// The older value, in most cases the same like OriginalValue but can differ e.g.
        /// when for a property multiple Value Changed Events are enlisted.
        /// </summary>
        public T OldValue { get; private set; }

        /// <summary>
        /// The value of the content property at the time of loading.
        /// </summary>
        public T OriginalValue { get; private set; }

        /// <summary>
        /// The new property value if the eventhandler is about to manipulate the value.
        /// </summary>
        public T Value { get; private set; }

        /// <summary>
        /// Index is stored as given, and null is allowed.
        /// </summary>
        public int? Index { get; private set; }

        /// <summary>
        /// Arguments run value, old, original, which differs from the property order above;
        /// positional callers must follow this signature.
        /// </summary>
        public ValueChangedArgs(T value, T oldValue, T originalValue, int? index)
        {
            Value = value;
            OriginalValue = originalValue;
            OldValue = oldValue;
            Index = index;
        }
    }
}
