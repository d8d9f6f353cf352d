using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.WPF.Gemini.Framework.Menus
{
    /// <summary>
    /// An entry of the shell's main menu as its view binds it: a menu with the items of its groups, or an
    /// item that runs its command through the command router.
    /// </summary>
    public class MenuItemViewModel
    {
        private readonly MenuDefinitionBase _definition;
        private readonly IList<MenuItemViewModel> _children;

        public MenuItemViewModel(MenuDefinitionBase definition, IList<MenuItemViewModel> children)
        {
            _definition = definition;
            _children = children;
        }

        public string Text
        {
            get { return _definition.Text; }
        }

        public string InputGestureText
        {
            get
            {
                KeyGesture keyGesture = _definition.KeyGesture;
                return keyGesture != null ? keyGesture.GetDisplayStringForCulture(CultureInfo.CurrentCulture) : null;
            }
        }

        public ICommand Command
        {
            get
            {
                if (_definition.CommandDefinition == null)
                    return null;
                ICommandService commandService = IoC.Get<ICommandService>();
                return commandService.GetTargetableCommand(commandService.GetCommand(_definition.CommandDefinition));
            }
        }

        public IList<MenuItemViewModel> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// The menus of a menu bar by their sort order, each holding the items of its groups (groups and
        /// items by their sort order).
        /// </summary>
        public static IList<MenuItemViewModel> BuildMenuBar(MenuBarDefinition menuBar, IEnumerable<MenuDefinition> menus,
            IEnumerable<MenuItemGroupDefinition> groups, IEnumerable<MenuItemDefinition> items)
        {
            return menus.Where(m => m.MenuBar == menuBar).OrderBy(m => m.SortOrder)
                .Select(m => new MenuItemViewModel(m, BuildChildren(m, groups, items))).ToList();
        }

        private static IList<MenuItemViewModel> BuildChildren(MenuDefinitionBase parent, IEnumerable<MenuItemGroupDefinition> groups,
            IEnumerable<MenuItemDefinition> items)
        {
            return groups.Where(g => g.Parent == parent).OrderBy(g => g.SortOrder)
                .SelectMany(g => items.Where(i => i.Group == g).OrderBy(i => i.SortOrder))
                .Select(i => new MenuItemViewModel(i, BuildChildren(i, groups, items))).ToList();
        }
    }
}
