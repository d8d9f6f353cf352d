using System.Windows.Input;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework.Actions;

namespace CYVIVEX.WPF.Gemini.Framework.Commands
{
    /// <summary>
    /// Which shortcuts of a gesture are kept when several commands share it: Default keeps all.
    /// </summary>
    public enum CommandKeyboardShortcutFilter
    {
        Default
    }

    /// <summary>
    /// The rank of a shortcut among shortcuts with the same gesture: Standard is the usual rank.
    /// </summary>
    public enum CommandPriority
    {
        Standard = 0
    }

    /// <summary>
    /// A key gesture that runs a command; the one with the lowest sort order is the command's primary
    /// gesture, shown beside it in menus.
    /// </summary>
    public abstract class CommandKeyboardShortcut
    {
        private readonly KeyGesture _keyGesture;
        private readonly int _sortOrder;

        protected CommandKeyboardShortcut(KeyGesture keyGesture, int sortOrder)
        {
            _keyGesture = keyGesture;
            _sortOrder = sortOrder;
        }

        public abstract CommandDefinitionBase CommandDefinition { get; }

        public KeyGesture KeyGesture
        {
            get { return _keyGesture; }
        }

        public int SortOrder
        {
            get { return _sortOrder; }
        }

        public KeyboardScope Scope { get; protected set; }

        public CommandKeyboardShortcutFilter Filter { get; protected set; }

        public CommandPriority Priority { get; protected set; }
    }

    public class CommandKeyboardShortcut<TCommandDefinition> : CommandKeyboardShortcut
        where TCommandDefinition : CommandDefinition
    {
        public CommandKeyboardShortcut(KeyGesture keyGesture, int sortOrder = 0)
            : base(keyGesture, sortOrder)
        {
        }

        public CommandKeyboardShortcut(KeyGesture keyGesture, KeyboardScope scope)
            : base(keyGesture, 0)
        {
            Scope = scope;
        }

        public CommandKeyboardShortcut(KeyGesture keyGesture, CommandKeyboardShortcutFilter filter)
            : base(keyGesture, 0)
        {
            Filter = filter;
        }

        public CommandKeyboardShortcut(KeyGesture keyGesture, CommandPriority priority)
            : base(keyGesture, 0)
        {
            Priority = priority;
        }

        public override CommandDefinitionBase CommandDefinition
        {
            get { return IoC.Get<ICommandService>().GetCommandDefinition(typeof(TCommandDefinition)); }
        }
    }
}
