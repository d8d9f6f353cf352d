/*
 * Exports a menu item that places the command opening the Property picker into the shared
 * tool-pickers group, with sort order 3.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.PropertyPicker.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.PropertyPicker
{
    public static class MenuDefinitions
    {
        
        #region Menu Command

        [Export]
        public static MenuItemDefinition OpenGraphMenuItem = new CommandMenuItemDefinition<OpenPropertyPickerCommandDefinition>(
            Pickers.MenuDefinitions.SMMenuToolPickersGroup, 3);
        #endregion
    }
}
