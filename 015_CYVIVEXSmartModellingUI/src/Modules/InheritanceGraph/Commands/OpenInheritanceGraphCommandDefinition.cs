using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Input;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Commands
{
    [CommandDefinition()]
    public class OpenInheritanceGraphCommandDefinition : CommandDefinition
    {
        public const string CommandName = "File.OpenInheritanceGraph";

        public override string Name
        {
            get
            {
                return OpenInheritanceGraphCommandDefinition.CommandName;
            }
        }

        public override string Text
        {
            get
            {
                return "Inheritance Graph";
            }
        }

        public override string ToolTip
        {
            get
            {
                return "Opens an Inheritance Graph to design Meta Models";
            }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Inheritance.png");
            }
        }

        [Export]
        public static CommandKeyboardShortcut KeyGesture
            = new CommandKeyboardShortcut<OpenInheritanceGraphCommandDefinition>(new KeyGesture(Key.I, ModifierKeys.Control), 5);
    }

    [CommandHandler]
    public class OpenInheritanceGraphCommandHandler : CommandHandlerBase<OpenInheritanceGraphCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public OpenInheritanceGraphCommandHandler(IShell shell)
        {
            // Kept for Run, which opens the new graph through this shell instance.
            this._shell = shell;
        }

        public override void Update(Command command)
        {
            // Enabled only while SmartModelerObjectService has a current project; nothing is
            // checked about the selection.
            command.Enabled = SmartModelerObjectService.CurrentProject != null;
        }

        public override Task Run(Command command)
        {
            // Each run creates a separate graph document. Unlike the edit handlers, it sets no
            // worksheet name and drops no element.
            InheritanceGraphViewModel InheritanceGraphViewModel = IoC.Get<InheritanceGraphViewModel>();
            this._shell.OpenDocument(InheritanceGraphViewModel);
            return TaskUtility.Completed;
        }
    }
}
