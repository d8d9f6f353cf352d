/*
 * Exported static definitions put a Standard toolbar on the shell, with one group holding the Save
 * button.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;
using CYVIVEX.WPF.Gemini.Modules.Shell.Commands;

namespace CYVIVEX.WPF.Gemini.Modules.Shell
{
    /// <summary>
    /// The shell's standard toolbar and its open/save group with the Save button.
    /// </summary>
    public static class ToolBarDefinitions
    {
        /// <summary>
        /// BuildToolBars drops toolbars that have no items, so this one shows only because the Save
        /// item below reaches it through the group.
        /// </summary>
        [Export]
        public static ToolBarDefinition StandardToolBar = new ToolBarDefinition(0, "Standard");

        [Export]
        public static ToolBarItemGroupDefinition StandardOpenSaveToolBarGroup = new ToolBarItemGroupDefinition(StandardToolBar, 8);

        [Export]
        public static ToolBarItemDefinition SaveFileToolBarItem =
            new CommandToolBarItemDefinition<SaveFileCommandDefinition>(StandardOpenSaveToolBarGroup, 2);
    }
}
