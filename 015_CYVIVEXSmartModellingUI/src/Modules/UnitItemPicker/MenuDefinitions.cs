/*
 * Exports a menu item that puts the Open UnitItem Picker command into the shared pickers tool
 * group, with 5 as its sort order there.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.UnitItemPicker.Commands;
using CYVIVEX.WPF.Gemini.Framework.Menus;

namespace CYVIVEX.SmartModelling.UI.Modules.UnitItemPicker
{
    public static class MenuDefinitions
    {
        [Export]
        public static MenuItemDefinition OpenGraphMenuItem = new CommandMenuItemDefinition<OpenUnitItemPickerCommandDefinition>(Pickers.MenuDefinitions.SMMenuToolPickersGroup, 5);
    }
}
