/*
 * Defines the command that opens the Excel model import worksheet, exports a Ctrl+E shortcut for
 * it, and supplies its handler. MEF creates the handler with the shell injected. The handler
 * enables the command only while a current project exists. When run, it resolves the worksheet
 * view model from the Caliburn container and opens it as a shell document.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Input;
using CYVIVEX.SmartStudio.Modules.OleDBModelImport.ViewModels;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Commands;
using Caliburn.Micro;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Commands
{
    [CommandDefinition]
    public class OpenOleDBModelImportCommandDefinition : CommandDefinition
    {
        #region PROPERTIES

        public const string CommandName = "File.OpenModelImport";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Excel Model Import"; }
        }

        public override string ToolTip
        {
            get { return "Opens a worksheet for importing Excel maps describing the basic model for a project"; }
        }

        public override Uri IconSource
        {
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/import.png"); }
        }
        #endregion

        #region Keyboard short cut

        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<OpenOleDBModelImportCommandDefinition>(new KeyGesture(Key.E, ModifierKeys.Control), CommandKeyboardShortcutFilter.Default);

        #endregion

    }

    [CommandHandler]
    public class OpenOleDBModelImportCommandHandler : CommandHandlerBase<OpenOleDBModelImportCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenOleDBModelImportCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        public override void Update(Command command)
        {
            // Update recomputes the enabled state from the current project on each call, so the
            // command is disabled while no project is open.
            command.Enabled = CYVIVEX.SmartModelling.UI.Services.SmartModelerObjectService.CurrentProject != null;
        }

        public override Task Run(Command command)
        {
            // The view model comes from the container rather than from new. Whether each run gets
            // a fresh worksheet therefore depends on how that type is registered.
            OleDBModelImportViewModel vm = IoC.Get<OleDBModelImportViewModel>();
            _shell.OpenDocument(vm);

            // OpenDocument is called synchronously, so an already completed task is returned.
            return TaskUtility.Completed;
        }
    }
}
