using System.ComponentModel.Composition;

using CYVIVEX.WPF.Gemini.Framework.Menus;

using CYVIVEX.SmartStudio.Modules.WebServices.Commands;

namespace CYVIVEX.SmartStudio.Modules.WebServices
{
    public static class MenuDefinitions
    {
        /// <summary>
        /// Puts the Web Services command in the main menu's File new/open group, after the Browser.
        /// </summary>
        [Export]
        public static MenuItemDefinition OpenWebServicesMenuItem = new CommandMenuItemDefinition<OpenWebServicesCommandDefinition>(CYVIVEX.WPF.Gemini.Modules.MainMenu.MenuDefinitions.FileNewOpenMenuGroup, 5);
    }
}
