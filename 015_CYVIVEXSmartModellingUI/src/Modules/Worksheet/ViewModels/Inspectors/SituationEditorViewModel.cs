using System.Collections.Generic;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels.Inspectors
{
    /// <summary>
    /// Shows the models of a situation in the inspector.
    /// </summary>
    public class SituationEditorViewModel : EditorBase<Situation>, ILabelledInspector
    {
        public List<SMObject> Models
        {
            get { return Value != null ? Value.AllModels.ThreadsafeCopy() : new List<SMObject>(); }
        }
    }
}
