/*
 * Holds per-property old and new values for one difference record, keyed by string, on top of the
 * LifeCycleState it extends.
 */
using System.Collections.Generic;

namespace CYVIVEX.Data.DynamicLiveMode.Analysis.DTO
{
    public class PropertyContainerDifferences : LifeCycleState
    {
        private Dictionary<string, PropertyValueChange> _pvc;

        public Dictionary<string, PropertyValueChange> PropertyValueChanges
        {
            // Built on first read, so callers can add entries without a null check; the private
            // field is assigned only here, so later reads return the same dictionary.
            get { return _pvc ?? (_pvc = new Dictionary<string, PropertyValueChange>()); }
        }
    }

    public class PropertyValueChange
    {
        public object PropertyIdentifier { get; set; }

        public object OldValue { get; set; }

        public object NewValue { get; set; }
    }
}
