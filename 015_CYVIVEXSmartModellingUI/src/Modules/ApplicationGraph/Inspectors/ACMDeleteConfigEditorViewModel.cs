/*
 * Inspector editor for an SMACMDeleteConfig value, offering a fixed list of labelled options for
 * the view to choose from.
 */
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Inspectors
{
    /// <summary>
    /// Picks the delete configuration from the kernel's three (ACMDeleteConfiguration's values).
    /// </summary>
    public class ACMDeleteConfigEditorViewModel: EditorBase<SMACMDeleteConfig>, ILabelledInspector
    {
        public ACMDeleteConfigEditorViewModel()
        {
        }

        /// <summary>
        /// Each option pairs a display label with the numeric value 0, 1 or 2. The array is built
        /// once for each editor instance.
        /// </summary>
        public SMACMDeleteConfig[] Options { get; } =
        {
            new SMACMDeleteConfig("Not deleteable", 0),
            new SMACMDeleteConfig("Remove from owner", 1),
            new SMACMDeleteConfig("Deleteable", 2)
        };
    }
}
