/*
 * Exported static definitions put Undo and Redo, as command items, into the Edit menu's undo/redo
 * group.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo.Commands;
using MainMenuDefinitions = CYVIVEX.WPF.Gemini.Modules.MainMenu.MenuDefinitions;

namespace CYVIVEX.WPF.Gemini.Modules.UndoRedo
{
    /// <summary>
    /// Undo and Redo in the Edit menu.
    /// </summary>
    public static class MenuDefinitions
    {
        /// <summary>
        /// Undo takes 0 and Redo 1 in the same group, which comes from the main menu's class; that
        /// class's statics are initialized before this first reference reads them.
        /// </summary>
        [Export]
        public static MenuItemDefinition UndoMenuItem = new CommandMenuItemDefinition<UndoCommandDefinition>(
            MainMenuDefinitions.EditUndoRedoMenuGroup, 0);

        [Export]
        public static MenuItemDefinition RedoMenuItem = new CommandMenuItemDefinition<RedoCommandDefinition>(
            MainMenuDefinitions.EditUndoRedoMenuGroup, 1);
    }
}
