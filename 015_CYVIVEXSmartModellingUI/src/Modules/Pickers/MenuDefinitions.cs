using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using MainMenuDefinitions = CYVIVEX.WPF.Gemini.Modules.MainMenu.MenuDefinitions;

namespace CYVIVEX.SmartModelling.UI.Modules.Pickers
{
    /// <summary>
    /// The Tools menu group the picker panels are opened from.
    /// </summary>
    public static class MenuDefinitions
    {
        [Export]
        public static MenuItemGroupDefinition SMMenuToolPickersGroup = new MenuItemGroupDefinition(MainMenuDefinitions.ToolsMenu, 0);
    }
}
