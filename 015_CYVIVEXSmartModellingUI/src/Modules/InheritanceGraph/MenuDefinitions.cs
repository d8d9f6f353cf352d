/*
 * Exports one menu item that runs the command defined by OpenInheritanceGraphCommandDefinition,
 * placed at position 1 in the modules' shared relation group.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Commands;
using CYVIVEX.WPF.Gemini.Framework.Menus;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph
{
        public static class MenuDefinitions
        {
            [Export]
            public static MenuItemDefinition OpenInheritanceGraphMenuItem = new CommandMenuItemDefinition<OpenInheritanceGraphCommandDefinition>(Modules.MenuDefinitions.SMMenuRelationGroup, 1);
        }
}
