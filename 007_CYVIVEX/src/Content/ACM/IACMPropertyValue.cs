/*
 * A property value read as plain objects, single or indexed, tied to its meta property by ID.
 */
using Interfaces = CYVIVEX.Kernel.Interfaces;
using DTO_V223 = CYVIVEX.Kernel.Content.Service.DTO.V223;
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service.DTO.V260;
namespace CYVIVEX.Content.ACM
{
    public interface IACMPropertyValue
    {
        object GetValue();
        object[] GetIndexValues();
        Guid MetaPropertyID { get; set; }
    }
}
