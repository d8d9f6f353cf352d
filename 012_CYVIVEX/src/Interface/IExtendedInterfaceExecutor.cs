/*
 * An interface executor that also carries named attribute values.
 */
using System.Collections.Generic;

namespace CYVIVEX.Interface
{
    public interface IExtendedInterfaceExecutor : IInterfaceExecutor
    {
        Dictionary<string, object> Attributes { get; set; }
    }
}
