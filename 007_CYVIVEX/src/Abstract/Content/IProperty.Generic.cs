/*
 * Typed property contracts: a generic value accessor, and a property that adds indexed values and
 * typed value records.
 */
using CYVIVEX.Service.DTO.V260;
using System.Collections.Generic;

namespace CYVIVEX.Abstract.Content
{
    public interface IPropertyValueAccessor<T> : IPropertyValueAccessor
    {
        T Value { get; set; }
    }

    public interface IProperty<T> : IProperty, IPropertyValueAccessor, IPropertyValueAccessor<T>
    {
        T IndexValue(int index);
        IList<T> IndexValues { get; set; }
        /// <summary>
        /// Setter counterpart of IndexValue(int), writing the value at the given index.
        /// </summary>
        void IndexValue(T value, int index);
        IList<ITypePropertyValueRecord<T>> ValueRecords { get; set; }
    }
}
