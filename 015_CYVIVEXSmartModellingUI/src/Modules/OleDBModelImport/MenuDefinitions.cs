/*
 * Exports a menu item that runs the command opening the OleDB model import, placed at order 1 in
 * the SMMenuRelationGroup.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Commands;
using CYVIVEX.WPF.Gemini.Framework.Menus;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport
{
    public static class MenuDefinitions
    {
        [Export]
        public static MenuItemDefinition OpenOleDBModelImportMenuItem = new CommandMenuItemDefinition<OpenOleDBModelImportCommandDefinition>(
            SmartModelling.UI.Modules.MenuDefinitions.SMMenuRelationGroup, 1);
    }
}
