/*
 * Cloneable value record stamped with an optional time, a user and a device.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Service.DTO.V260
{
    public interface IPropertyValueRecord : ICloneable
    {
        DateTime? Timestamp { get; set; }
        string User { get; set; }
        string Device { get; set; }
    }

}
