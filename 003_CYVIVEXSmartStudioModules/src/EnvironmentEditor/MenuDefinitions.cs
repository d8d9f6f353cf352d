/*
 * Places the environment commands in the shell's toolbar and Environment menu by exporting static
 * definition objects for MEF to collect. Each item is made by pairing a command definition type
 * with a group and a position, and each group points to its parent bar or menu, so the objects
 * form a tree through their references. One toolbar holds three groups: code, ACM and quick. The
 * menu repeats those three after two groups of its own, one that opens the environment and one
 * that exports or imports the database.
 */
using System;
using System.ComponentModel.Composition;

using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;
using CYVIVEX.WPF.Gemini.Framework.Commands;

using CYVIVEX.SmartModelling.UI.Modules;

using CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Commands;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor
{
    /// <summary>
    /// Static field initializers run in textual order, so each group is declared after
    /// EnvironmentToolBar and before the items that take it, and moving a group below its items
    /// would hand them null.
    /// </summary>
    static class ToolBarDefinitions
    {
        [Export]
        public static ToolBarDefinition EnvironmentToolBar = new ToolBarDefinition(12, "Environment");

        /// <summary>
        /// Group positions 0, 1 and 2 on the bar put the code group first, then the ACM group, then
        /// the quick group.
        /// </summary>
        [Export]
        public static ToolBarItemGroupDefinition CodeToolbarBarGroup = new ToolBarItemGroupDefinition(EnvironmentToolBar, 0);
        /// <summary>
        /// Within a group the second argument orders the items, giving assemble, syntax check,
        /// stage and deploy at positions 0 to 3.
        /// </summary>
        [Export]
        public static ToolBarItemDefinition AssembleCodeToolBarItem = new CommandToolBarItemDefinition<AssembleCommandDefinition>(CodeToolbarBarGroup, 0);
        [Export]
        public static ToolBarItemDefinition CheckCodeToolBarItem = new CommandToolBarItemDefinition<CheckSyntaxCommandDefinition>(CodeToolbarBarGroup, 1);
        [Export]
        public static ToolBarItemDefinition StageCodeToolBarItem = new CommandToolBarItemDefinition<StageLocalCommandDefinition>(CodeToolbarBarGroup, 2);
        [Export]
        public static ToolBarItemDefinition DeployCodeToolBarItem = new CommandToolBarItemDefinition<DeployCommandDefinition>(CodeToolbarBarGroup, 3);

        [Export]
        public static ToolBarItemGroupDefinition ACMToolbarBarGroup = new ToolBarItemGroupDefinition(EnvironmentToolBar, 1);
        /// <summary>
        /// This item binds AssembleACMCommandDefinition, the F9 command, at position 0, and deploy
        /// and delete follow at 1 and 2.
        /// </summary>
        [Export]
        public static ToolBarItemDefinition StageACMToolBarItem = new CommandToolBarItemDefinition<AssembleACMCommandDefinition>(ACMToolbarBarGroup, 0);
        [Export]
        public static ToolBarItemDefinition DeployACMToolBarItem = new CommandToolBarItemDefinition<DeployACMCommandDefinition>(ACMToolbarBarGroup, 1);
        [Export]
        public static ToolBarItemDefinition DeleteACMToolBarItem = new CommandToolBarItemDefinition<DeleteACMCommandDefinition>(ACMToolbarBarGroup, 2);

        [Export]
        public static ToolBarItemGroupDefinition QuickToolbarBarGroup = new ToolBarItemGroupDefinition(EnvironmentToolBar, 2);
        [Export]
        public static ToolBarItemDefinition TestLocalToolBarItem = new CommandToolBarItemDefinition<TestLocalCommandDefinition>(QuickToolbarBarGroup, 0);
        [Export]
        public static ToolBarItemDefinition QuickPublishToolBarItem = new CommandToolBarItemDefinition<PublishNewVersionCommandDefinition>(QuickToolbarBarGroup, 1);
    }
    
    /// <summary>
    /// Every group here is parented to EnvironmentMenuDefinition from the SmartModelling UI
    /// modules, and group positions 0 to 4 set their order under that menu.
    /// </summary>
    public static class MenuDefinitions
    {
        [Export]
        public static MenuItemGroupDefinition SMMenuEnvironmentGroup = new MenuItemGroupDefinition(SmartModelling.UI.Modules.MenuDefinitions.EnvironmentMenuDefinition, 0);
        [Export]
        public static MenuItemDefinition OpenEnvironmentMenuItem = new CommandMenuItemDefinition<OpenEnvironmentCommandDefinition>(SMMenuEnvironmentGroup, 5);

        /// <summary>
        /// Group 1 holds the database export and import items, which have no keyboard shortcuts.
        /// </summary>
        [Export]
        public static MenuItemGroupDefinition SMImportExportDBGroup = new MenuItemGroupDefinition(SmartModelling.UI.Modules.MenuDefinitions.EnvironmentMenuDefinition, 1);
        [Export]
        public static MenuItemDefinition ExportDBMenuItem = new CommandMenuItemDefinition<ExportDBCommandDefinition>(SMImportExportDBGroup, 0);
        [Export]
        public static MenuItemDefinition ImportDBMenuItem = new CommandMenuItemDefinition<ImportDBCommandDefinition>(SMImportExportDBGroup, 1);

        [Export]
        public static MenuItemGroupDefinition SMMenuEnvironmentCodeGroup = new MenuItemGroupDefinition(SmartModelling.UI.Modules.MenuDefinitions.EnvironmentMenuDefinition, 2);
        [Export]
        public static MenuItemDefinition AssembleCodeMenuItem = new CommandMenuItemDefinition<AssembleCommandDefinition>(SMMenuEnvironmentCodeGroup, 0);
        /// <summary>
        /// These three fields are menu items despite their ToolBarItem names, and they mirror
        /// positions 1 to 3 of the toolbar's code group.
        /// </summary>
        [Export]
        public static MenuItemDefinition CheckCodeToolBarItem = new CommandMenuItemDefinition<CheckSyntaxCommandDefinition>(SMMenuEnvironmentCodeGroup, 1);
        [Export]
        public static MenuItemDefinition StageCodeToolBarItem = new CommandMenuItemDefinition<StageLocalCommandDefinition>(SMMenuEnvironmentCodeGroup, 2);
        [Export]
        public static MenuItemDefinition DeployCodeToolBarItem = new CommandMenuItemDefinition<DeployCommandDefinition>(SMMenuEnvironmentCodeGroup, 3);

        /// <summary>
        /// Group 3 repeats the toolbar's ACM group, with assemble, deploy and delete at positions
        /// 0, 1 and 2.
        /// </summary>
        [Export]
        public static MenuItemGroupDefinition SMMenuEnvironmentACMGroup = new MenuItemGroupDefinition(SmartModelling.UI.Modules.MenuDefinitions.EnvironmentMenuDefinition, 3);
        [Export]
        public static MenuItemDefinition StageACMMenuItem = new CommandMenuItemDefinition<AssembleACMCommandDefinition>(SMMenuEnvironmentACMGroup, 0);
        [Export]
        public static MenuItemDefinition DeployACMMenuItem = new CommandMenuItemDefinition<DeployACMCommandDefinition>(SMMenuEnvironmentACMGroup, 1);
        [Export]
        public static MenuItemDefinition DeleteACMMenuItem = new CommandMenuItemDefinition<DeleteACMCommandDefinition>(SMMenuEnvironmentACMGroup, 2);

        /// <summary>
        /// Group 4 repeats the toolbar's quick group, so test local and quick release keep the same
        /// positions as their toolbar items.
        /// </summary>
        [Export]
        public static MenuItemGroupDefinition SMMenuEnvironmentQuickGroup = new MenuItemGroupDefinition(SmartModelling.UI.Modules.MenuDefinitions.EnvironmentMenuDefinition, 4);
        [Export]
        public static MenuItemDefinition TestLocalMenuItem = new CommandMenuItemDefinition<TestLocalCommandDefinition>(SMMenuEnvironmentQuickGroup, 0);
        [Export]
        public static MenuItemDefinition QuickReleaseVersionMenuItem = new CommandMenuItemDefinition<PublishNewVersionCommandDefinition>(SMMenuEnvironmentQuickGroup, 1);
    }
}
