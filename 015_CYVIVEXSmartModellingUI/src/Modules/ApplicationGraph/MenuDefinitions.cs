/*
 * Publishes through MEF a menu item that runs the open-application-graph command, placed in the
 * SMMenuRelationGroup menu group with order value 1.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph
{
    public static class MenuDefinitions
    {
        [Export] public static WPF.Gemini.Framework.Menus.MenuItemDefinition OpenApplicationGraphhMenuItem = new WPF.Gemini.Framework.Menus.CommandMenuItemDefinition<OpenApplicationGraphCommandDefinition>(UI.Modules.MenuDefinitions.SMMenuRelationGroup, 1);
    }
}
