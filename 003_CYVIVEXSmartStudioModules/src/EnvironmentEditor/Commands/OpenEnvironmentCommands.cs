/*
 * Defines the "Current Environment..." command with a Ctrl+E shortcut and the handler that runs
 * it. The handler enables the command only while SmartModelerObjectService.CYVIVEXEnvironment is
 * set. When run, it resolves the environment document from the Caliburn IoC container and asks the
 * injected shell to open it. The definition holds metadata only; the handler is linked to it by
 * its generic base type.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Actions;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.WPF.Gemini.Framework;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands
{
    [CommandDefinition]
    public class OpenEnvironmentCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Environment.OpenEnvironment";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Current Environment..."; }
        }

        public override string ToolTip
        {
            get { return "Environment"; }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartStudio;component/Resources/Images/Fentalin_small_icon_48px.png");
            }
        }

        /// <summary>
        /// The Key gesture which is registered with the Shell.
        /// </summary>
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<OpenEnvironmentCommandDefinition>(
            new KeyGesture(Key.E, ModifierKeys.Control), KeyboardScope.Shell);
    }

    [CommandHandler]
    public class OpenEnvironmentCommandHandler : CommandHandlerBase<OpenEnvironmentCommandDefinition>
    {
        #region Fields

        /// <summary>
        /// Injected once through the importing constructor and used only to open the environment
        /// document.
        /// </summary>
        private readonly IShell _shell;

        #endregion

        #region Constructors

        /// <summary>
        /// Composition supplies the shell here, so the handler must be created by the container
        /// rather than with new.
        /// </summary>
        [ImportingConstructor]
        public OpenEnvironmentCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Called by the framework to refresh command state; with no environment loaded the menu
        /// entry and Ctrl+E are disabled.
        /// </summary>
        public override void Update(Command command)
        {
            command.Enabled = SmartModelerObjectService.CYVIVEXEnvironment != null;
        }

        /// <summary>
        /// Does nothing when no environment is loaded; this repeats the Update test because the
        /// environment can be cleared after the command was last refreshed.
        /// </summary>
        public override System.Threading.Tasks.Task Run(Command command)
        {
            if (SmartModelerObjectService.CYVIVEXEnvironment != null)
            {
                // The document comes from the Caliburn IoC container under its interface type, not
                // from a constructor import.
                var document = IoC.Get<IEnvironmentViewModule>();

                _shell.OpenDocument(document);
            }

            // Opening the document is synchronous, so an already completed task is returned.
            return TaskUtility.Completed;
        }

        #endregion
    }
}
