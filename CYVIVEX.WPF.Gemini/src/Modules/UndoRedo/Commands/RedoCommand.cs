using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.WPF.Gemini.Modules.UndoRedo.Commands
{
    /// <summary>
    /// Does again the active document's last undone action.
    /// </summary>
    [CommandDefinition]
    public class RedoCommandDefinition : CommandDefinition
    {
        public const string CommandName = "Edit.Redo";

        public override string Name
        {
            get { return CommandName; }
        }

        public override string Text
        {
            get { return "Redo"; }
        }

        public override string ToolTip
        {
            get { return "Redo"; }
        }
    }

    /// <summary>
    /// Ctrl+Y redoes the last undone action; apart from the definition, so the definition loads where no WPF input types exist.
    /// </summary>
    public static class RedoKeyboardShortcut
    {
        [Export]
        public static CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<RedoCommandDefinition>(
            new KeyGesture(Key.Y, ModifierKeys.Control));
    }

    /// <summary>
    /// Redoes one undone action on the active document's undo/redo history, while it has one to redo.
    /// </summary>
    [CommandHandler]
    public class RedoCommandHandler : CommandHandlerBase<RedoCommandDefinition>
    {
        private readonly IShell _shell;

        [ImportingConstructor]
        public RedoCommandHandler(IShell shell)
        {
            _shell = shell;
        }

        public override void Update(Command command)
        {
            command.Enabled = _shell.ActiveItem != null && _shell.ActiveItem.UndoRedoManager.CanRedo;
        }

        public override Task Run(Command command)
        {
            if (_shell.ActiveItem != null)
                _shell.ActiveItem.UndoRedoManager.Redo(1);
            return TaskUtility.Completed;
        }
    }
}
