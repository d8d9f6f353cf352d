/*
 * Command definition and handler that open, in a new inheritance graph, the meta class targeted by
 * a selected SMMetaProxy. Update enables the command when a project is open and the selected
 * object's model is an SMMetaProxy. Run repeats the check on the concrete SmartModelViewModel and
 * resolves a graph through IoC. It names the worksheet after the proxy, opens it in the shell and
 * drops a MetaClassViewModel built from a clone of the proxy's TargetMetaClass at (0, 0).
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Commands
{
    /// <summary>
    /// The export contract links this definition to proxy models.
    /// </summary>
    [SelectedObjectCommandDefinition]
    [Export(typeof(ISmartModelCommand<SMMetaProxy>))]
    public class EditMetaProxyCommandDefinition : CommandDefinition, ISmartModelCommand<SMMetaProxy>
    {
        public const string CommandName = "Edit.MetaProxy.InheritanceGraph";

        public override string Name
        {
            get
            {
                return EditMetaProxyCommandDefinition.CommandName;
            }
        }

        public override string Text
        {
            get
            {
                return "Edit MetaClass in Inheritance Graph";
            }
        }

        public override string ToolTip
        {
            get
            {
                return "Opens the MetaClass of the MetaProxy for editing in an Inheritance Graph";
            }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Inheritance.png");
            }
        }
    }

    [CommandHandler]
    public class EditMetaProxyCommandHandler : CommandHandlerBase<EditMetaProxyCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public EditMetaProxyCommandHandler(IShell shell)
        {
            this._shell = shell;
        }

        public override void Update(Command command)
        {
            // Both conditions must hold; without a current project the command stays disabled,
            // whatever is selected.
            command.Enabled = SmartModelerObjectService.CurrentProject != null
                && (SmartModelerUIService.SelectedObject as ISmartModelViewModel)?.SmartModel is SMMetaProxy;
        }

        public override Task Run(Command command)
        {
            var smvm = SmartModelerUIService.SelectedObject as SmartModelViewModel;
            // A selection of any other type makes Run return a completed task without opening
            // anything.
            if (smvm != null && smvm.SmartModel is SMMetaProxy)
            {
                // create new graph
                InheritanceGraphViewModel InheritanceGraphViewModel = IoC.Get<InheritanceGraphViewModel>();
                // Appends ".smmpx" to the proxy name, so a proxy named "Car" gives the worksheet
                // name "Car.smmpx". The meta class handlers use the bare name.
                InheritanceGraphViewModel.WorksheetName = string.Format("{0}.smmpx", smvm.Name);
                IoC.Get<IShell>().OpenDocument(InheritanceGraphViewModel);
                // add metaclass to graph
                InheritanceGraphViewModel.OnElementDropped(
                    new MetaClassViewModel(smvm.Source,
                        ((SMMetaProxy)smvm.SmartModel).TargetMetaClass.Clone() as SMMetaClass,
                        InheritanceGraphViewModel, 0, 0));
            }
            return TaskUtility.Completed;
        }
    }
}
