/*
 * Inspector editor for an SMACMStatus value, offering a fixed list of labelled state options for
 * the view to choose from.
 */
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Inspectors
{
    /// <summary>
    /// Picks the status from the ACM's four (the labels the model import gives them).
    /// </summary>
    public class ACMStatusEditorViewModel : EditorBase<SMACMStatus>, ILabelledInspector
    {
        public ACMStatusEditorViewModel()
        {
        }

        /// <summary>
        /// Built once per editor instance, in the order undefined, hidden, visible, writable; each
        /// option pairs a label with its state value.
        /// </summary>
        public SMACMStatus[] Options { get; } =
        {
            new SMACMStatus("Not published", SMACMStatus.SMACMStateOption.StateIsUndefined),
            new SMACMStatus("Hidden", SMACMStatus.SMACMStateOption.StateIsHidden),
            new SMACMStatus("Visible", SMACMStatus.SMACMStateOption.StateIsVisible),
            new SMACMStatus("Writable", SMACMStatus.SMACMStateOption.StateIsWritable)
        };
    }
}
