/*
 * Holds a fixed list of inspector rows that the inspector panel shows for one or more objects.
 */
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector
{
    public class InspectableObject : IInspectableObject
    {
        private readonly List<IInspector> _inspectors;

        public InspectableObject(IEnumerable<IInspector> inspectors)
        {
            // ToList makes a new list, so later additions to the builder's list do not reach this
            // object.
            _inspectors = inspectors.ToList();
        }

        public IEnumerable<IInspector> Inspectors
        {
            get { return _inspectors; }
        }
    }
}
