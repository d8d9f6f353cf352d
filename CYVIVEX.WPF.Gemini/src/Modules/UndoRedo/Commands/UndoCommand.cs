using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.WPF.Gemini.Modules.UndoRedo.Commands
{
    /// <summary>
    /// Takes back the active document's last action.
    /// </summary>
    [CommandDefinition]
    public class UndoCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Edit.Undo";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Undo"; }
        }

        public override string ToolTip
        {
            get { return "Undo"; }
        }
    }

    /// <summary>
    /// Ctrl+Z undoes the last action; apart from the definition, so the definition loads where no WPF input types exist.
    /// </summary>
    public static class UndoKeyboardShortcut
    {
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<UndoCommandDefinition>(
            new KeyGesture(Key.Z, ModifierKeys.Control));
    }

    /// <summary>
    /// Undoes one action on the active document's undo/redo history, while it has one to undo.
    /// </summary>
    [CommandHandler]
    public class UndoCommandHandler : CommandHandlerBase<UndoCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public UndoCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        public override void Update(Command command)
        {
            command.Enabled = _shell.ActiveItem != null && _shell.ActiveItem.UndoRedoManager.CanUndo;
        }

        public override Task Run(Command command)
        {
            if (_shell.ActiveItem != null)
                _shell.ActiveItem.UndoRedoManager.Undo(1);
            return TaskUtility.Completed;
        }
    }
}
