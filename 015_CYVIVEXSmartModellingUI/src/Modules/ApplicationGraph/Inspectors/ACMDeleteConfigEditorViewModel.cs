using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Inspectors
{
    /// <summary>
    /// No members of its own; all editing comes from EditorBase.
    /// </summary>
    public class ACMDeleteConfigEditorViewModel: EditorBase<SMACMDeleteConfig>, ILabelledInspector
    {
        public ACMDeleteConfigEditorViewModel()
        {
        }
    }
}
