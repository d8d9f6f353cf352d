/*
 * Exports through MEF a menu item that runs the open-relation-picker command, placing it in the
 * shared pickers group at sort position 8, after the class picker at 2 and the proxy picker at 3.
 */
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.SmartModelling.UI.Modules.RelationPicker.Commands;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using System.ComponentModel.Composition;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationPicker
{
    public static class MenuDefinitions
    {
        [Export]
        public static MenuItemDefinition OpenGraphMenuItem = new CommandMenuItemDefinition<OpenRelationPickerCommandDefinition>(
            Pickers.MenuDefinitions.SMMenuToolPickersGroup, 8);
    }
}
