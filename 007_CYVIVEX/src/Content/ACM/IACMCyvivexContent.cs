/*
 * Content item identified by UID and its meta class, exposing its property values as an array.
 */
using Interfaces = CYVIVEX.Kernel.Interfaces;
using DTO_V223 = CYVIVEX.Kernel.Content.Service.DTO.V223;
using System;
namespace CYVIVEX.Content.ACM
{
    public interface IACMCyvivexContent
    {
        Guid UID { get; }
        Guid MetaClassID { get; }
        IACMPropertyValue[] GetPropertyValues();
    }
}
