using System.Collections.Generic;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector
{
    /// <summary>
    /// What the inspector shows for an object: one row per inspected property.
    /// </summary>
    public interface IInspectableObject
    {
        IEnumerable<IInspector> Inspectors { get; }
    }
}
