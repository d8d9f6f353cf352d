/*
 * Exports through MEF a menu item that runs the open-class-picker command, placing it in the
 * shared pickers group at sort position 2, ahead of the proxy picker at 3 and the relation picker
 * at 8.
 */
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.SmartModelling.UI.Modules.ClassPicker.Commands;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using System.ComponentModel.Composition;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassPicker
{
    public static class MenuDefinitions
    {
        [Export]
        public static MenuItemDefinition OpenGraphMenuItem = new CommandMenuItemDefinition<OpenClassPickerCommandDefinition>(
            Pickers.MenuDefinitions.SMMenuToolPickersGroup, 2);

    }
}
