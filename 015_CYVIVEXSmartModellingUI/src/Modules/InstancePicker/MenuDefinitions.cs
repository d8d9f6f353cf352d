using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.SmartModelling.UI.Modules.InstancePicker.Commands;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using System.ComponentModel.Composition;

namespace CYVIVEX.SmartModelling.UI.Modules.InstancePicker
{
    public static class MenuDefinitions
    {
        /// <summary>
        /// Adds the Instance Picker entry to the shared pickers menu group at sort position 9.
        /// </summary>
        [Export]
        public static MenuItemDefinition OpenGraphMenuItem = new CommandMenuItemDefinition<OpenInstancePickerCommandDefinition>(
            Pickers.MenuDefinitions.SMMenuToolPickersGroup, 9);
    }
}
