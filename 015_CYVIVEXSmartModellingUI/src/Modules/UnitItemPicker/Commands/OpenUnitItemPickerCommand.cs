/*
 * Declares the Tools.OpenUnitItemPicker command with its "UnitItem Picker" text, tooltip and unit
 * icon, and a handler that runs the command by showing the unit item picker tool pane through the
 * shell. The handler gets the shell by constructor import and returns an already completed task,
 * so the command finishes synchronously.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using Caliburn.Micro;

using CYVIVEX.SmartModelling.UI.Modules.UnitItemPicker.ViewModels;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.UnitItemPicker.Commands
{
    [CommandDefinition]
    public class OpenUnitItemPickerCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// Name returns this constant, so it is the identifier the command is known by.
        /// </summary>
        public const string CommandName = "Tools.OpenUnitItemPicker";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "UnitItem Picker"; }
        }

        public override string ToolTip
        {
            get { return "UnitItem Picker"; }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Unit.png", UriKind.Absolute);
            }
        }
    }

    [CommandHandler]
    public class OpenUnitItemPickerCommandHandler : CommandHandlerBase<OpenUnitItemPickerCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenUnitItemPickerCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        /// <summary>
        /// The command argument is not read, and showing the pane is the only effect.
        /// </summary>
        public override Task Run(Command command)
        {
            var output = IoC.Get<UnitItemPickerViewModel>();
            _shell.ShowTool<UnitItemPickerViewModel>();

            return TaskUtility.Completed;
        }
    }
}
