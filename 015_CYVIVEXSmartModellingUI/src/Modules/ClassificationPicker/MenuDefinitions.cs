/*
 * Exports one menu item that places the command opening the Classification picker into the shared
 * tool-pickers group, with sort order 3 among that group's items.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.ClassificationPicker.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassificationPicker
{
    public static class MenuDefinitions
    {
        
        #region Menu Command

        [Export]
        public static MenuItemDefinition OpenGraphMenuItem = new CommandMenuItemDefinition<OpenClassificationPickerCommandDefinition>(
            Pickers.MenuDefinitions.SMMenuToolPickersGroup, 3);
        #endregion
    }
}
