/*
 * Exports a single menu item that places the open-graph command into the shared relation group of
 * the main menu definitions, at sort position 1.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.Commands;
using CYVIVEX.WPF.Gemini.Framework.Menus;

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph
{
    public static class MenuDefinitions
    {
        [Export]
        public static MenuItemDefinition OpenInheritanceGraphMenuItem = new CommandMenuItemDefinition<OpenMetaProxyGraphCommandDefinition>(Modules.MenuDefinitions.SMMenuRelationGroup, 1);
    }
}
