/*
 * Defines an Open Project command, bound to Ctrl+P, whose handler shows the current project as a
 * document in the shell.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

using System.Threading.Tasks;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartStudio.Modules.ProjectEditor.Commands
{
    [CommandDefinition]
    public class OpenProjectCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Project.OpenProject";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Current Project..."; }
        }

        public override string ToolTip
        {
            get { return "Project"; }
        }

        public override Uri IconSource
        {
            get { return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Resources/Images/Project.png"); }
        }

        /// <summary>
        /// Because the shortcut is exported as a static MEF part, Ctrl+P reaches this command
        /// without any instance of the definition.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<OpenProjectCommandDefinition>(new KeyGesture(Key.P, ModifierKeys.Control));
    }

    [CommandHandler]
    public class OpenProjectCommandHandler : CommandHandlerBase<OpenProjectCommandDefinition>
    {
        private readonly IShell _shell;

        /// <summary>
        /// MEF supplies the shell through this constructor, and the handler keeps it to open
        /// documents.
        /// </summary>
        [ImportingConstructor]
        public OpenProjectCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        public override void Update(Command command)
        {
            // Enabling depends on SmartModelerObjectService.CurrentProject while Run checks
            // SmartModelerUIService.CurrentProject, so both must be set for the command to be
            // enabled and to act.
            command.Enabled = SmartModelerObjectService.CurrentProject != null;
        }

        /// <summary>
        /// When no UI project is set, Run does nothing and still returns a completed task.
        /// </summary>
        public override Task Run(Command command)
        {
            if (SmartModelerUIService.CurrentProject != null)
            {
                IDocument doc = (SmartModelerUIService.CurrentProject as ProjectViewModel);
                _shell.OpenDocument(doc);
            }
            return TaskUtility.Completed;
        }
    }
}
