/*
 * Declares the Import toolbar and exports its groups and buttons for the framework to compose.
 * Group 0 holds the pick, analyze and import file commands in that order. Group 1 holds the
 * commands that open the situation in the inheritance, app and proxy graphs. The numbers passed
 * are sort orders within each parent, and every button is shown large.
 */
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Commands;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport
{
    internal static class ToolBarDefinitions
    {
        /// <summary>
        /// Static fields initialize in textual order. This toolbar must stay above the groups, and
        /// each group above its items, or they would receive a null parent.
        /// </summary>
        public static ToolBarDefinition ImportToolbar = new ToolBarDefinition(16, "Import");

        [Export]
        public static ToolBarItemGroupDefinition ImportFileToolbarGroup = new ToolBarItemGroupDefinition(ImportToolbar, 0);

        [Export]
        public static ToolBarItemDefinition PickFileToolbarItem = new CommandToolBarItemDefinition<PickFileCommandDefinition>(
            ImportFileToolbarGroup, 0, ToolBarItemDisplay.Large);

        [Export]
        public static ToolBarItemDefinition AnalyzeFileToolbarItem = new CommandToolBarItemDefinition<AnalyzeFileCommandDefinition>(
            ImportFileToolbarGroup, 1, ToolBarItemDisplay.Large);

        [Export]
        public static ToolBarItemDefinition ImportFileToolbarItem = new CommandToolBarItemDefinition<ImportFileCommandDefinition>(
            ImportFileToolbarGroup, 2, ToolBarItemDisplay.Large);

        /// <summary>
        /// Sort order 1 places these graph commands after the file group.
        /// </summary>
        [Export]
        public static ToolBarItemGroupDefinition ImportToolbarGroup = new ToolBarItemGroupDefinition(ImportToolbar, 1);

        [Export]
        public static ToolBarItemDefinition OpenSituationInInheritanceGraphToolbarItem = new CommandToolBarItemDefinition<OpenSituationInInheritanceGraphCommandDefinition>(
            ImportToolbarGroup, 0, ToolBarItemDisplay.Large);

        [Export]
        public static ToolBarItemDefinition OpenSituationInAppGraphToolbarItem = new CommandToolBarItemDefinition<OpenSituationInAppGraphCommandDefinition>(
            ImportToolbarGroup, 1, ToolBarItemDisplay.Large);

        [Export]
        public static ToolBarItemDefinition OpenSituationInProxyGraphToolbarItem = new CommandToolBarItemDefinition<OpenSituationInProxyGraphCommandDefinition>(
            ImportToolbarGroup, 2, ToolBarItemDisplay.Large);
    }
}
