/*
 * Turns the exported keyboard shortcuts into WPF input bindings and tells which gesture belongs to
 * a command. MEF injects the shortcut array once. AppBootstrapper calls BindKeyGestures on the
 * main window at startup. Calling it again on the same element would add every binding a second
 * time.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// The key gesture service over the exported keyboard shortcuts.
    /// </summary>
    [Export(typeof(ICommandKeyGestureService))]
    public class CommandKeyGestureService : ICommandKeyGestureService
    {
        private readonly CommandKeyboardShortcut[] _keyboardShortcuts;
        private readonly ICommandService _commandService;

        /// <summary>
        /// ImportMany supplies every exported shortcut, or an empty array when none is exported.
        /// </summary>
        [ImportingConstructor]
        public CommandKeyGestureService([ImportMany] CommandKeyboardShortcut[] keyboardShortcuts, ICommandService commandService)
        {
            _keyboardShortcuts = keyboardShortcuts;
            _commandService = commandService;
        }

        public void BindKeyGestures(UIElement uiElement)
        {
            // Bindings are added in order of Priority, then SortOrder. For example, priorities 0
            // and 1 for the same gesture put the priority-0 binding first.
            foreach (CommandKeyboardShortcut shortcut in _keyboardShortcuts.OrderBy(s => s.Priority).ThenBy(s => s.SortOrder))
            {
                // Shortcuts without a gesture are skipped.
                if (shortcut.KeyGesture == null)
                    continue;
                Command command = _commandService.GetCommand(shortcut.CommandDefinition);
                // InputBinding needs an ICommand. The targetable command supplies one that stands
                // for this Command.
                uiElement.InputBindings.Add(new InputBinding(_commandService.GetTargetableCommand(command), shortcut.KeyGesture));
            }
        }

        public KeyGesture GetPrimaryKeyGesture(CommandDefinitionBase commandDefinition)
        {
            // Matches definitions by reference and ignores Priority. The lowest SortOrder is
            // primary, so SortOrder 0 wins over 5. The result is null when no shortcut exists.
            CommandKeyboardShortcut shortcut = _keyboardShortcuts
                .Where(s => s.CommandDefinition == commandDefinition)
                .OrderBy(s => s.SortOrder)
                .FirstOrDefault();
            return shortcut != null ? shortcut.KeyGesture : null;
        }
    }
}
