/*
 * Defines a remark element for the application graph, listed in the toolbox under "Documentation".
 * It adds nothing of its own and passes the graph and position straight to AdornerBaseViewModel.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.Elements;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements
{
    /// <summary>
    /// IsReference keeps shared object references intact when the graph is serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    [ToolboxItem(typeof(ApplicationGraphViewModel), "Remark"
        , "Documentation", "pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class RemarkViewModel : AdornerBaseViewModel
    {
        public RemarkViewModel(ApplicationGraphViewModel relationGraph, double x, double y)
            : base(relationGraph, x, y)
        {

        }
    }
}
