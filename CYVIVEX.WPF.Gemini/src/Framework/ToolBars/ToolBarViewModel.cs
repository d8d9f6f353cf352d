using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.WPF.Gemini.Framework.ToolBars
{
    /// <summary>
    /// A toolbar of the shell as its view binds it: the items of its groups.
    /// </summary>
    public class ToolBarViewModel
    {
        private readonly IList<ToolBarItemViewModel> _items;

        public ToolBarViewModel(IList<ToolBarItemViewModel> items)
        {
            _items = items;
        }

        public IList<ToolBarItemViewModel> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// The toolbars (the exported ones and those the groups name) that hold items, by their sort order,
        /// each with the items of its groups (groups and items by their sort order).
        /// </summary>
        public static IList<ToolBarViewModel> BuildToolBars(IEnumerable<ToolBarDefinition> toolBars,
            IEnumerable<ToolBarItemGroupDefinition> groups, IEnumerable<ToolBarItemDefinition> items)
        {
            return toolBars.Union(groups.Select(g => g.ToolBar)).OrderBy(t => t.SortOrder)
                .Select(t => new ToolBarViewModel(groups.Where(g => g.ToolBar == t).OrderBy(g => g.SortOrder)
                    .SelectMany(g => items.Where(i => i.Group == g).OrderBy(i => i.SortOrder))
                    .Select(i => new ToolBarItemViewModel(i)).ToList()))
                .Where(t => t.Items.Count > 0).ToList();
        }
    }

    /// <summary>
    /// A toolbar button that runs its command through the command router.
    /// </summary>
    public class ToolBarItemViewModel
    {
        private readonly ToolBarItemDefinition _definition;

        public ToolBarItemViewModel(ToolBarItemDefinition definition)
        {
            _definition = definition;
        }

        public string Text
        {
            get { return _definition.Text; }
        }

        public ICommand Command
        {
            get
            {
                ICommandService commandService = IoC.Get<ICommandService>();
                return commandService.GetTargetableCommand(commandService.GetCommand(_definition.CommandDefinition));
            }
        }
    }
}
