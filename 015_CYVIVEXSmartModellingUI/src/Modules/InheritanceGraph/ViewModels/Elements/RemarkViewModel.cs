/*
 * Declares a remark element that the inheritance graph toolbox offers under Documentation. Its
 * constructor only forwards the owning graph and the x/y position to the adorner base class, which
 * supplies all its behaviour.
 */
using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    using Caliburn.Micro;
    using CYVIVEX.SmartModelling.Common.Attributes;
    using CYVIVEX.SmartModelling.Common.Models;
    using CYVIVEX.SmartModelling.Common.SmartModels;
    using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
    using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.Elements;
    using CYVIVEX.SmartModelling.UI.Services;
    using CYVIVEX.SmartModelling.UI.ViewModel;
    using WPF.Gemini.Modules.Toolbox;

    [DataContract(IsReference = true)]
    [ToolboxItem(typeof(InheritanceGraphViewModel), "Remark", "Documentation", @"pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class RemarkViewModel : AdornerBaseViewModel
    {

        /// <summary>
        /// x and y are the placement coordinates, passed unchanged to the base constructor.
        /// </summary>
        public RemarkViewModel(InheritanceGraphViewModel relationGraph, double x, double y) : base(relationGraph, x, y)
        {
           
        }

    }
}
