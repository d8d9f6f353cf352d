/*
 * Declares the Tools.OpenQueryPicker command with its "Query Picker" text, tooltip and query icon,
 * and a handler that runs the command by showing the query picker tool pane through the shell. The
 * handler receives the shell by constructor import and returns an already completed task, so the
 * command finishes synchronously.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using Caliburn.Micro;

using CYVIVEX.SmartModelling.UI.Modules.QueryPicker.ViewModels;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.QueryPicker.Commands
{
    [CommandDefinition]
    public class OpenQueryPickerCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// Name returns this constant, so it is the identifier the command is known by.
        /// </summary>
        public const string CommandName = "Tools.OpenQueryPicker";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Query Picker"; }
        }

        public override string ToolTip
        {
            get { return "Query Picker"; }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Query_v2.png", UriKind.Absolute);
            }
        }
    }

    [CommandHandler]
    public class OpenQueryPickerCommandHandler : CommandHandlerBase<OpenQueryPickerCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenQueryPickerCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        /// <summary>
        /// Showing the pane is the command's only effect, and no data from the command object is
        /// read.
        /// </summary>
        public override Task Run(Command command)
        {
            var output = IoC.Get<QueryPickerViewModel>();
            _shell.ShowTool<QueryPickerViewModel>();

            return TaskUtility.Completed;
        }
    }
}
