/*
 * Builds the class picker's own toolbar, which has one group holding two image-only buttons: one
 * for the list view and one for the hierarchy view. The toolbar definition is not exported itself.
 * The group refers to the toolbar, and each item refers to the group.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;
using CYVIVEX.SmartModelling.UI.Modules.ClassPicker.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassPicker
{
    static class ToolBarDefinitions
    {
        /// <summary>
        /// The first argument, 0, is the sort order, and "ClassPicker" is the toolbar's name.
        /// </summary>
        public static ToolBarDefinition ClassPickerToolBar = new ToolBarDefinition(0, "ClassPicker");

        [Export]
        public static ToolBarItemGroupDefinition ToggleViewGroup = new ToolBarItemGroupDefinition(
            ClassPickerToolBar, 0
            );

        #region toolbar item definitions

        /// <summary>
        /// Sort order 0 puts the list button before the tree button, whose sort order is 2.
        /// </summary>
        [Export]
        public static ToolBarItemDefinition ToggleListTreeToolBarItem = new CommandToolBarItemDefinition<ViewListCommandDefinition>(
            ToggleViewGroup, 0x0000, ToolBarItemDisplay.Image);

        [Export]
        public static ToolBarItemDefinition ToggleTreeToolBarItem = new CommandToolBarItemDefinition<ViewTreeCommandDefinition>(
            ToggleViewGroup, 0x0002, ToolBarItemDisplay.Image);
        #endregion
    }
}
