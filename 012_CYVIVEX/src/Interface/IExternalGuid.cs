/*
 * An external key identified by a GUID.
 */
using System;

namespace CYVIVEX.Interface
{
    public interface IExternalGuid
         : IExternalKey
    {
        Guid GUID { get; }
    }
}
