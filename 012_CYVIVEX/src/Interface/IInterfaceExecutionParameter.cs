/*
 * Parameters for an interface run: the update mode and named attributes.
 */
using System.Collections.Generic;

namespace CYVIVEX.Interface
{
    public interface IInterfaceExecutionParameter
    {
        InterfaceUpdateModes UpdateMode { get; }
        Dictionary<string, object> Attributes { get; } 
    }
}
