using System;
using System.Windows.Input;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.WPF.Gemini.Framework.Menus
{
    /// <summary>
    /// A menu bar (the main menu).
    /// </summary>
    public class MenuBarDefinition
    {
    }

    /// <summary>
    /// An entry of a menu bar or a menu: its place among its siblings, text, icon, gesture and the
    /// command it runs (none for menus and text items).
    /// </summary>
    public abstract class MenuDefinitionBase
    {
        public abstract int SortOrder { get; }

        public abstract string Text { get; }

        public abstract Uri IconSource { get; }

        /// <summary>
        /// The primary gesture of the entry's command (none for menus and text items); not virtual, so the
        /// definitions load where no WPF input types exist.
        /// </summary>
        public KeyGesture KeyGesture
        {
            get { return CommandDefinition != null ? IoC.Get<ICommandKeyGestureService>().GetPrimaryKeyGesture(CommandDefinition) : null; }
        }

        public abstract CommandDefinitionBase CommandDefinition { get; }
    }

    /// <summary>
    /// A menu on a menu bar, e.g. "Environment".
    /// </summary>
    public class MenuDefinition : MenuDefinitionBase
    {
        private readonly MenuBarDefinition _menuBar;
        private readonly int _sortOrder;
        private readonly string _text;

        public MenuDefinition(MenuBarDefinition menuBar, int sortOrder, string text)
        {
            _menuBar = menuBar;
            _sortOrder = sortOrder;
            _text = text;
        }

        public MenuBarDefinition MenuBar
        {
            get { return _menuBar; }
        }

        public override int SortOrder
        {
            get { return _sortOrder; }
        }

        public override string Text
        {
            get { return _text; }
        }

        public override Uri IconSource
        {
            get { return null; }
        }

        public override CommandDefinitionBase CommandDefinition
        {
            get { return null; }
        }
    }

    /// <summary>
    /// A group of items in a menu (or a sub menu); groups are separated in the menu.
    /// </summary>
    public class MenuItemGroupDefinition
    {
        private readonly MenuDefinitionBase _parent;
        private readonly int _sortOrder;

        public MenuItemGroupDefinition(MenuDefinitionBase parent, int sortOrder)
        {
            _parent = parent;
            _sortOrder = sortOrder;
        }

        public MenuDefinitionBase Parent
        {
            get { return _parent; }
        }

        public int SortOrder
        {
            get { return _sortOrder; }
        }
    }

    /// <summary>
    /// An item of a menu group.
    /// </summary>
    public abstract class MenuItemDefinition : MenuDefinitionBase
    {
        private readonly MenuItemGroupDefinition _group;
        private readonly int _sortOrder;

        protected MenuItemDefinition(MenuItemGroupDefinition group, int sortOrder)
        {
            _group = group;
            _sortOrder = sortOrder;
        }

        public MenuItemGroupDefinition Group
        {
            get { return _group; }
        }

        public override int SortOrder
        {
            get { return _sortOrder; }
        }
    }

    /// <summary>
    /// A menu item that runs a command; text, icon and gesture come from the command.
    /// </summary>
    public class CommandMenuItemDefinition<TCommandDefinition> : MenuItemDefinition
        where TCommandDefinition : CommandDefinitionBase
    {
        public CommandMenuItemDefinition(MenuItemGroupDefinition group, int sortOrder)
            : base(group, sortOrder)
        {
        }

        public override CommandDefinitionBase CommandDefinition
        {
            get { return IoC.Get<ICommandService>().GetCommandDefinition(typeof(TCommandDefinition)); }
        }

        public override string Text
        {
            get { return CommandDefinition.Text; }
        }

        public override Uri IconSource
        {
            get { return CommandDefinition.IconSource; }
        }
    }

    /// <summary>
    /// A menu item that only shows a text (e.g. the head of a sub menu).
    /// </summary>
    public class TextMenuItemDefinition : MenuItemDefinition
    {
        private readonly string _text;
        private readonly Uri _iconSource;

        public TextMenuItemDefinition(MenuItemGroupDefinition group, int sortOrder, string text, Uri iconSource = null)
            : base(group, sortOrder)
        {
            _text = text;
            _iconSource = iconSource;
        }

        public override string Text
        {
            get { return _text; }
        }

        public override Uri IconSource
        {
            get { return _iconSource; }
        }

        public override CommandDefinitionBase CommandDefinition
        {
            get { return null; }
        }
    }
}
