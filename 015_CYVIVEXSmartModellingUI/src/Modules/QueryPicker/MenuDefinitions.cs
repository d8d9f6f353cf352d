/*
 * Exports a menu item that puts the Open Query Picker command into the shared pickers tool group,
 * with 4 as its sort order there.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.QueryPicker.Commands;
using CYVIVEX.WPF.Gemini.Framework.Menus;

namespace CYVIVEX.SmartModelling.UI.Modules.QueryPicker
{
    public static class MenuDefinitions
    {
        [Export]
        public static MenuItemDefinition OpenGraphMenuItem = new CommandMenuItemDefinition<OpenQueryPickerCommandDefinition>(Pickers.MenuDefinitions.SMMenuToolPickersGroup, 4);
    }
}
