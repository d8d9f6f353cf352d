/*
 * Exports the top-level menus added to the main menu bar and the item groups that other modules
 * attach their commands to. Most groups hang off the Project and Behavior menus, and one sits in
 * the Tools menu.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using MainMenuDefinitions = CYVIVEX.WPF.Gemini.Modules.MainMenu.MenuDefinitions;

namespace CYVIVEX.SmartModelling.UI.Modules
{
    public static class MenuDefinitions
    {
        #region Properties

        /// <summary>
        /// Order values 5, 7, 8 and 9 set where Environment, Project, Behavior and Debug sit
        /// relative to the other menus on the main menu bar.
        /// </summary>
        [Export]
        public static MenuDefinition EnvironmentMenuDefinition = new MenuDefinition(MainMenuDefinitions.MainMenuBar, 5, "Environment");

        [Export]
        public static MenuDefinition SMMenuProjectDefinition = new MenuDefinition(MainMenuDefinitions.MainMenuBar, 7, "Project");

        [Export]
        public static MenuDefinition BehaviorMenuDefinition = new MenuDefinition(MainMenuDefinitions.MainMenuBar, 8, "Behavior");

        [Export]
        public static MenuDefinition DebugMenuDefinition = new MenuDefinition(MainMenuDefinitions.MainMenuBar, 9, "Debug");

        #endregion

        #region Menu Groups
        /// <summary>
        /// The Project menu's groups are ordered 0, 1 and 2 as project, relation and data; items
        /// attach to a group, not directly to the menu.
        /// </summary>
        [Export]
        public static MenuItemGroupDefinition SMMenuProjectGroup = new MenuItemGroupDefinition(
            SMMenuProjectDefinition, 0);

        [Export]
        public static MenuItemGroupDefinition SMMenuRelationGroup = new MenuItemGroupDefinition(
            SMMenuProjectDefinition, 1);

        [Export]
        public static MenuItemGroupDefinition SMMenuDataGroup = new MenuItemGroupDefinition(
            SMMenuProjectDefinition, 2);

        [Export]
        public static MenuItemGroupDefinition SMMenuCodeGroup = new MenuItemGroupDefinition(
            BehaviorMenuDefinition, 0);

        [Export]
        public static MenuItemGroupDefinition SMMenuWorkflowGroup = new MenuItemGroupDefinition(
           BehaviorMenuDefinition, 1);


        /// <summary>
        /// This group sits in the Tools menu at order 1; every other group here belongs to a menu
        /// defined in this class.
        /// </summary>
        [Export]
        public static MenuItemGroupDefinition SMNonPickerGroup = new MenuItemGroupDefinition(
            MainMenuDefinitions.ToolsMenu, 1);
        #endregion
    }
}
