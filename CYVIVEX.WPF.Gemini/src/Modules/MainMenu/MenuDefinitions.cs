/*
 * Exported static definitions lay out the main menu: the bar, its File, Edit and Tools menus, and
 * the File and Edit groups that other modules fill, as with Save and Undo/Redo.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Menus;

namespace CYVIVEX.WPF.Gemini.Modules.MainMenu
{
    /// <summary>
    /// The main menu bar and the shell's own menus and groups the modules add to.
    /// </summary>
    public static class MenuDefinitions
    {
        /// <summary>
        /// Declared first because static fields initialize in textual order, so the menus below
        /// would otherwise receive a null bar.
        /// </summary>
        [Export]
        public static MenuBarDefinition MainMenuBar = new MenuBarDefinition();

        [Export]
        public static MenuDefinition FileMenu = new MenuDefinition(MainMenuBar, 0, "_File");

        [Export]
        public static MenuItemGroupDefinition FileNewOpenMenuGroup = new MenuItemGroupDefinition(FileMenu, 0);

        [Export]
        public static MenuDefinition EditMenu = new MenuDefinition(MainMenuBar, 1, "_Edit");

        [Export]
        public static MenuItemGroupDefinition EditUndoRedoMenuGroup = new MenuItemGroupDefinition(EditMenu, 0);

        [Export]
        public static MenuDefinition ToolsMenu = new MenuDefinition(MainMenuBar, 10, "_Tools");
    }
}
