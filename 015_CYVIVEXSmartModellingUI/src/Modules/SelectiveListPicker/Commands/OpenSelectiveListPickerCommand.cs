/*
 * Declares the Tools.OpenSelectiveListPicker command with its "Selective List Picker" text,
 * tooltip and selective-list icon, and a handler that runs the command by showing the selective
 * list picker tool pane through the shell. The handler gets the shell by constructor import and
 * returns an already completed task, so nothing is awaited.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using Caliburn.Micro;

using CYVIVEX.SmartModelling.UI.Modules.SelectiveListPicker.ViewModels;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.SelectiveListPicker.Commands
{
    [CommandDefinition]
    public class OpenSelectiveListPickerCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// Name returns this constant, so it is the identifier the command is known by.
        /// </summary>
        public const string CommandName = "Tools.OpenSelectiveListPicker";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Selective List Picker"; }
        }

        public override string ToolTip
        {
            get { return "Selective List Picker"; }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/SelectiveList.png", UriKind.Absolute);
            }
        }
    }

    [CommandHandler]
    public class OpenSelectiveListPickerCommandHandler : CommandHandlerBase<OpenSelectiveListPickerCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenSelectiveListPickerCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        /// <summary>
        /// The command object passed in is not read, and showing the pane is the only effect.
        /// </summary>
        public override Task Run(Command command)
        {
            var output = IoC.Get<SelectiveListPickerViewModel>();
            _shell.ShowTool<SelectiveListPickerViewModel>();

            return TaskUtility.Completed;
        }
    }
}
