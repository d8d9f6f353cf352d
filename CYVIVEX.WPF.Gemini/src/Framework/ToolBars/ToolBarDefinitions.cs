using System;
using System.Windows.Input;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.WPF.Gemini.Framework.ToolBars
{
    /// <summary>
    /// How a toolbar item shows its command: the icon only, icon and text, or a large icon with the text
    /// below. Image is the icon only under another name.
    /// </summary>
    public enum ToolBarItemDisplay
    {
        IconOnly,
        IconAndText,
        Large,
        Image = IconOnly
    }

    /// <summary>
    /// A toolbar of the shell, placed by its sort order.
    /// </summary>
    public class ToolBarDefinition
    {
        private readonly int _sortOrder;
        private readonly string _name;

        public ToolBarDefinition(int sortOrder, string name)
        {
            _sortOrder = sortOrder;
            _name = name;
        }

        public int SortOrder
        {
            get { return _sortOrder; }
        }

        public string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// A group of items on a toolbar; groups are separated.
    /// </summary>
    public class ToolBarItemGroupDefinition
    {
        private readonly ToolBarDefinition _toolBar;
        private readonly int _sortOrder;

        public ToolBarItemGroupDefinition(ToolBarDefinition toolBar, int sortOrder)
        {
            _toolBar = toolBar;
            _sortOrder = sortOrder;
        }

        public ToolBarDefinition ToolBar
        {
            get { return _toolBar; }
        }

        public int SortOrder
        {
            get { return _sortOrder; }
        }
    }

    /// <summary>
    /// An item of a toolbar group.
    /// </summary>
    public abstract class ToolBarItemDefinition
    {
        private readonly ToolBarItemGroupDefinition _group;
        private readonly int _sortOrder;
        private readonly ToolBarItemDisplay _display;

        protected ToolBarItemDefinition(ToolBarItemGroupDefinition group, int sortOrder, ToolBarItemDisplay display)
        {
            _group = group;
            _sortOrder = sortOrder;
            _display = display;
        }

        public ToolBarItemGroupDefinition Group
        {
            get { return _group; }
        }

        public int SortOrder
        {
            get { return _sortOrder; }
        }

        public ToolBarItemDisplay Display
        {
            get { return _display; }
        }

        public abstract string Text { get; }

        public abstract Uri IconSource { get; }

        /// <summary>
        /// The primary gesture of the item's command; not virtual, so the definitions load where no WPF input
        /// types exist.
        /// </summary>
        public KeyGesture KeyGesture
        {
            get { return IoC.Get<ICommandKeyGestureService>().GetPrimaryKeyGesture(CommandDefinition); }
        }

        public abstract CommandDefinitionBase CommandDefinition { get; }
    }

    /// <summary>
    /// A toolbar item that runs a command; text, icon and gesture come from the command.
    /// </summary>
    public class CommandToolBarItemDefinition<TCommandDefinition> : ToolBarItemDefinition
        where TCommandDefinition : CommandDefinitionBase
    {
        public CommandToolBarItemDefinition(ToolBarItemGroupDefinition group, int sortOrder, ToolBarItemDisplay display = ToolBarItemDisplay.IconOnly)
            : base(group, sortOrder, display)
        {
        }

        public override CommandDefinitionBase CommandDefinition
        {
            get { return IoC.Get<ICommandService>().GetCommandDefinition(typeof(TCommandDefinition)); }
        }

        public override string Text
        {
            get { return CommandDefinition.ToolTip; }
        }

        public override Uri IconSource
        {
            get { return CommandDefinition.IconSource; }
        }
    }
}
