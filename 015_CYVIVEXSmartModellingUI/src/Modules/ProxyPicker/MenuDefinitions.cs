/*
 * Exports through MEF a menu item that runs the open-proxy-picker command, placing it in the
 * shared pickers group at sort position 3, after the class picker at 2.
 */
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.SmartModelling.UI.Modules.ProxyPicker.Commands;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using System.ComponentModel.Composition;

namespace CYVIVEX.SmartModelling.UI.Modules.ProxyPicker
{
    public static class MenuDefinitions
    {
        [Export]
        public static MenuItemDefinition OpenGraphMenuItem = new CommandMenuItemDefinition<OpenProxyPickerCommandDefinition>(
            Pickers.MenuDefinitions.SMMenuToolPickersGroup, 3);

    }
}
