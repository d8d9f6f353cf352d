/*
 * Defines the command that opens an application graph document, binds it to Ctrl+A, and supplies
 * its handler through MEF. The handler enables the command only while a current project exists.
 * Running it resolves an ApplicationGraphViewModel from the IoC container and hands it to the
 * shell to open as a document.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Commands
{
    [CommandDefinition]
    public class OpenApplicationGraphCommandDefinition : CommandDefinition
    {
        public const string CommandName = "File.OpenApplicationGraph";

        public override string Name => CommandName;
        public override string Text => "Application Graph";
        public override string ToolTip => "Open and Application Graph to design a new App";
        public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Application.png");

        /// <summary>
        /// Exported through MEF so that the framework can discover the Ctrl+A binding for this
        /// command.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<OpenApplicationGraphCommandDefinition>(
            new KeyGesture(Key.A, ModifierKeys.Control), 5);
    }

    [CommandHandler]
    public class OpenApplicationGraphCommandHandler : CommandHandlerBase<OpenApplicationGraphCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenApplicationGraphCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        public override void Update(Command command)
        {
            // The framework calls this to refresh command state; with no current project the
            // command stays disabled.
            command.Enabled = Services.SmartModelerObjectService.CurrentProject != null;
        }

        public override System.Threading.Tasks.Task Run(Command command)
        {
            ViewModels.ApplicationGraphViewModel tm;
            _shell.OpenDocument(tm = Caliburn.Micro.IoC.Get<ViewModels.ApplicationGraphViewModel>());
            // OpenDocument runs synchronously here, so an already completed task is returned.
            return CYVIVEX.WPF.Gemini.Framework.Threading.TaskUtility.Completed;
        }
    }
}
