using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.WPF.Gemini.Modules.Shell.Commands;
using MainMenuDefinitions = CYVIVEX.WPF.Gemini.Modules.MainMenu.MenuDefinitions;

namespace CYVIVEX.WPF.Gemini.Modules.Shell
{
    /// <summary>
    /// The shell's File menu items: Save after the modules' new/open items.
    /// </summary>
    public static class MenuDefinitions
    {
        [Export]
        public static MenuItemDefinition SaveFileMenuItem = new CommandMenuItemDefinition<SaveFileCommandDefinition>(
            MainMenuDefinitions.FileNewOpenMenuGroup, 6);
    }
}
