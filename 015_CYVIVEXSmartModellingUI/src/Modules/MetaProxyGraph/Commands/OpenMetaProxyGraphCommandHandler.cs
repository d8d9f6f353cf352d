/*
 * Command handler that opens an empty MetaProxy graph document through the injected shell, enabled
 * only while a project is open.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.Commands
{
    [CommandHandler]
    public class OpenMetaProxyGraphCommandHandler : CommandHandlerBase<OpenMetaProxyGraphCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenMetaProxyGraphCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        public override void Update(Command command)
        {
            // Checked each time the command state is refreshed, so the menu entry cannot be used
            // without a project.
            command.Enabled = SmartModelerObjectService.CurrentProject != null;
        }

        public override Task Run(Command command)
        {
            // The view model is resolved from the IoC container on every run. Unlike in the edit
            // handler, it gets no worksheet name and no dropped element.
            var graph = IoC.Get<MetaProxyGraphViewModel>();
            _shell.OpenDocument(graph);

            return TaskUtility.Completed;
        }
    }
}
