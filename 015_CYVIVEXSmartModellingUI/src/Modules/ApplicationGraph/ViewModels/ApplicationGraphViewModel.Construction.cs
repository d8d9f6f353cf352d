using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Interfaces;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{
    public partial class ApplicationGraphViewModel
    {
        /// <summary>
        /// A graph with the given name (null: the default name) offering the external commands in
        /// its context menu.
        /// </summary>
        public ApplicationGraphViewModel(IInspectorTool inspectorTool, string name, ISmartModelCommand[] externalCommands)
            : base(name, externalCommands)
        {
            _inspectorTool = inspectorTool;
        }
    }
}
