/*
 * Declares the Tools.OpenACMPicker command with its "ACM Picker" text, tooltip and pack-URI icon,
 * and a handler that runs the command by showing the ACM picker tool pane through the shell. The
 * handler gets the shell by constructor import and returns an already completed task, so the
 * command finishes synchronously.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using Caliburn.Micro;

using CYVIVEX.SmartModelling.UI.Modules.ACMPicker.ViewModels;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.ACMPicker.Commands
{
    [CommandDefinition]
    public class OpenACMPickerCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// Name returns this constant, so it is the identifier the command is known by.
        /// </summary>
        public const string CommandName = "Tools.OpenACMPicker";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "ACM Picker"; }
        }

        public override string ToolTip
        {
            get { return "ACM Picker"; }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Application.png", UriKind.Absolute);
            }
        }
    }

    [CommandHandler]
    public class OpenACMPickerCommandHandler : CommandHandlerBase<OpenACMPickerCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenACMPickerCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        /// <summary>
        /// The command argument is not read, and showing the pane is the only effect.
        /// </summary>
        public override Task Run(Command command)
        {
            var output = IoC.Get<ACMPickerViewModel>();
            _shell.ShowTool<ACMPickerViewModel>();

            return TaskUtility.Completed;
        }
    }
}
