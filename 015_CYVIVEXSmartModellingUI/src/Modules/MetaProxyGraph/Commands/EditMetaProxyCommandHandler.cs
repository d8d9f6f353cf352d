/*
 * Command handler that opens the selected meta proxy in a new MetaProxy graph document. Update
 * enables the command only while a project is open and the UI selection is a smart model view
 * model whose model is an SMMetaProxy. Run repeats the selection check and names the worksheet
 * after the model with a .smmpx suffix. It then opens the document and drops in a view model built
 * on the result of the proxy's Clone().
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.Commands

{
    [CommandHandler]
    public class EditMetaProxyCommandHandler : CommandHandlerBase<EditMetaProxyCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public EditMetaProxyCommandHandler(IShell shell)
        {
            _shell = shell;

        }

        public override void Update(Command command)
        {
            // The null-conditional makes any selection that is not an ISmartModelViewModel, null
            // included, disable the command.
            command.Enabled = SmartModelerObjectService.CurrentProject != null && ((SmartModelerUIService.SelectedObject as ISmartModelViewModel)?.SmartModel is SMMetaProxy);
        }

        public override Task Run(Command command)
        {
            // Run tests for the concrete SmartModelViewModel type, which Update does not. Any
            // other selection makes Run return without doing anything.
            if (SmartModelerUIService.SelectedObject is SmartModelViewModel model && model.SmartModel is SMMetaProxy)
            {
                var graphvm = IoC.Get<MetaProxyGraphViewModel>();
                graphvm.WorksheetName = $"{model.Name}.smmpx";
                IoC.Get<IShell>().OpenDocument(graphvm);

                // The document is opened before the element is dropped, so the graph is already in
                // the shell when it receives the proxy.
                graphvm.OnElementDropped(new MetaProxyViewModel(model.Source, model.SmartModel.Clone() as SMMetaProxy, graphvm));
            }
            return TaskUtility.Completed;
        }

    }
}
