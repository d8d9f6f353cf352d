using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.Commands;
using CYVIVEX.WPF.Gemini.Framework.Menus;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph
{
    public static class MenuDefinitions
    {
        /// <summary>
        /// Places the command in SMMenuRelationGroup after the meta proxy graph.
        /// </summary>
        [Export]
        public static MenuItemDefinition OpenRelationInstanceGraphMenuItem = new CommandMenuItemDefinition<OpenRelationInstanceGraphCommandDefinition>(Modules.MenuDefinitions.SMMenuRelationGroup, 2);
    }
}
