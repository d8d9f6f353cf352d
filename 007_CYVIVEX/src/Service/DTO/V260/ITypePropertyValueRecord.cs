/*
 * Value record that adds a typed value to the timestamp, user and device.
 */
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Service.DTO.V260
{
    public interface ITypePropertyValueRecord<T> : IPropertyValueRecord
    {
        T Value { get; set; } 
    }

}
