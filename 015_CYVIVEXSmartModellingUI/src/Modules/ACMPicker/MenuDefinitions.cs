/*
 * Exports a single menu item through MEF that places the command opening the ACM picker into the
 * shared tool-pickers menu group, with sort order 7.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.ACMPicker.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.ACMPicker
{
    public static class MenuDefinitions
    {
        
        #region Menu Command

        [Export]
        public static MenuItemDefinition OpenGraphMenuItem = new CommandMenuItemDefinition<OpenACMPickerCommandDefinition>(
            Pickers.MenuDefinitions.SMMenuToolPickersGroup, 7);
        #endregion
    }
}
