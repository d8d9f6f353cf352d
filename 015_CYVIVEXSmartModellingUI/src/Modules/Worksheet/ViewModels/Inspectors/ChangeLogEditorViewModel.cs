/*
 * Exposes the edited change log to the inspector as a plain list of its changes.
 */
using System.Collections.Generic;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels.Inspectors
{
    /// <summary>
    /// Shows the changes of a change log in the inspector.
    /// </summary>
    public class ChangeLogEditorViewModel : EditorBase<SmartModelChangeLog>, ILabelledInspector
    {
        public List<SmartModelChange> Changes
        {
            // Each read builds a new list from the log, so the view gets a snapshot rather than
            // the log itself; with no log it gets an empty list, not null.
            get { return Value != null ? new List<SmartModelChange>(Value) : new List<SmartModelChange>(); }
        }
    }
}
