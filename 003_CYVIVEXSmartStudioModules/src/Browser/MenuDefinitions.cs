/*
 * Exports a menu item that puts the browser command into the main menu's File new/open group, with
 * 4 as its order within that group.
 */
using System.ComponentModel.Composition;

using CYVIVEX.WPF.Gemini.Framework.Menus;

using CYVIVEX.SmartStudio.Modules.Browser.Commands;
using CYVIVEX.WPF.Gemini.Modules.MainMenu;

namespace CYVIVEX.SmartStudio.Modules.Browser
{
    public static class MenuDefinitions
    {
        [Export]
        public static MenuItemDefinition OpenBrowserMenuItem = new CommandMenuItemDefinition<OpenBrowserCommandDefinition>(CYVIVEX.WPF.Gemini.Modules.MainMenu.MenuDefinitions.FileNewOpenMenuGroup, 4);
    }
}
