/*
 * Defines the command for editing a selected meta class in an inheritance graph, and holds two
 * handlers: one for this command and one for EditInstanceCommandDefinition. Each handler's Update
 * enables the command from the current selection. Run follows the same order in both: resolve a
 * new InheritanceGraphViewModel through IoC, name its worksheet after the selection, open it as a
 * shell document, then drop one element view model for the chosen meta class at (0, 0). The
 * element gets the result of Clone(), not the selected model object. When the selection does not
 * qualify, Run opens nothing and returns a completed task.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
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
    /// The export contract pairs this definition with the SMMetaClass model type.
    /// </summary>
    [SelectedObjectCommandDefinition]
    [Export(typeof(ISmartModelCommand<SMMetaClass>))]
    public class EditMetaClassCommandDefinition : CommandDefinition, ISmartModelCommand<SMMetaClass>
    {
        public const string CommandName = "Edit.MetaClass.InheritanceGraph";

        public override string Name
        {
            get
            {
                return EditMetaClassCommandDefinition.CommandName;
            }
        }

        public override string Text
        {
            get
            {
                return "Edit in InheritanceGraph";
            }
        }

        public override string ToolTip
        {
            get
            {
                return "Opens the MetaClass for editing in an Inheritance Graph";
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

    /// <summary>
    /// Handler for EditInstanceCommandDefinition: it opens a graph on the meta class of a selected
    /// SMInstance.
    /// </summary>
    [CommandHandler]
    public class EditInstanceClassCommandHandler : CommandHandlerBase<EditInstanceCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public EditInstanceClassCommandHandler(IShell shell)
        {
            this._shell = shell;
        }

        public override void Update(Command command)
        {
            // Enabled only when the selection is a SmartModelViewModel holding an SMInstance.
            // Unlike the meta class handler, it does not require an open project.
            command.Enabled = (SmartModelerUIService.SelectedObject as SmartModelViewModel)?.SmartModel is SMInstance;
        }

        public override Task Run(Command command)
        {
            var selected = SmartModelerUIService.SelectedObject as SmartModelViewModel;
            if (selected != null && selected.SmartModel is SMInstance)
            {
                // create new graph
                InheritanceGraphViewModel InheritanceGraphViewModel = IoC.Get<InheritanceGraphViewModel>();
                InheritanceGraphViewModel.WorksheetName = selected.Name;
                IoC.Get<IShell>().OpenDocument(InheritanceGraphViewModel);
                // add metaclass to graph
                SMMetaClass smClass = ((SMInstance)selected.SmartModel).MetaClass?.Clone() as SMMetaClass;
                if (smClass != null)
                {
                    InheritanceGraphViewModel.OnElementDropped(
                        new MetaClassViewModel(selected.Source, smClass, InheritanceGraphViewModel, 0, 0));
                }
            }
            return TaskUtility.Completed;
        }
    }

    /// <summary>
    /// Handler for EditMetaClassCommandDefinition, acting on a selected SMMetaClass.
    /// </summary>
    [CommandHandler]
    public class EditMetaClassCommandHandler : CommandHandlerBase<EditMetaClassCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public EditMetaClassCommandHandler(IShell shell)
        {
            this._shell = shell;
        }

        public override void Update(Command command)
        {
            // Needs both an open project and a selected view model whose model is an SMMetaClass.
            command.Enabled = SmartModelerObjectService.CurrentProject != null
                && (SmartModelerUIService.SelectedObject as ISmartModelViewModel)?.SmartModel is SMMetaClass;
        }

        public override Task Run(Command command)
        {
            var selected = SmartModelerUIService.SelectedObject as SmartModelViewModel;
            // Run also requires the concrete SmartModelViewModel type. Any other selection returns
            // without opening a graph.
            if (selected != null && selected.SmartModel is SMMetaClass)
            {
                // create new graph
                InheritanceGraphViewModel InheritanceGraphViewModel = IoC.Get<InheritanceGraphViewModel>();
                InheritanceGraphViewModel.WorksheetName = selected.Name;
                IoC.Get<IShell>().OpenDocument(InheritanceGraphViewModel);
                // add classification to graph
                if (selected.SmartModel is SMClassification)
                {
                    InheritanceGraphViewModel.OnElementDropped(
                        new ClassificationViewModel(selected.Source,
                            selected.SmartModel.Clone() as SMMetaClass,
                            InheritanceGraphViewModel, 0, 0));
                }
                // add metaclass to graph
                else
                {
                    InheritanceGraphViewModel.OnElementDropped(
                        new MetaClassViewModel(selected.Source,
                            selected.SmartModel.Clone() as SMMetaClass,
                            InheritanceGraphViewModel, 0, 0));
                }
            }
            return TaskUtility.Completed;
        }
    }
}
