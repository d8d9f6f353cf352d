/*
 * Exports a toolbar named "Specific" with one group that holds the Confirm, Clear and Abort
 * buttons, each shown as an icon only.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;
using CYVIVEX.SmartModelling.UI.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules
{
    static class ToolBarDefinitions
    {       
        /// <summary>
        /// Sort order 10 positions this toolbar relative to the other exported toolbars.
        /// </summary>
        [Export]
        public static ToolBarDefinition SpecificToolbar =
            new ToolBarDefinition(10, "Specific");

        [Export]
        public static ToolBarItemGroupDefinition SpecificToolbarBarGroup = new ToolBarItemGroupDefinition(
            SpecificToolbar, 8);

        /// <summary>
        /// Order values 0, 1 and 2 lay the buttons out as Confirm, Clear, then Abort within the
        /// group, which itself has order 8.
        /// </summary>
        [Export]
        public static ToolBarItemDefinition ConfirmToolBarItem = new CommandToolBarItemDefinition<ConfirmCommandDefinition>(
            SpecificToolbarBarGroup, 0, ToolBarItemDisplay.IconOnly);

        [Export]
        public static ToolBarItemDefinition ClearToolBarItem = new CommandToolBarItemDefinition<ClearCommandDefinition>(
            SpecificToolbarBarGroup, 1, ToolBarItemDisplay.IconOnly);

        [Export]
        public static ToolBarItemDefinition AbortToolBarItem = new CommandToolBarItemDefinition<AbortCommandDefinition>(
            SpecificToolbarBarGroup, 2, ToolBarItemDisplay.IconOnly);
    }
}
