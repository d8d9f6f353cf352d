using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet
{
    /// <summary>
    /// The toolbar, groups and items are static fields exported to MEF, which composes them into
    /// the toolbar. The integers are sort orders: the toolbar sits at 2, its groups run 0 to 2
    /// (release, settings, selected object), and items count from 0 within each group. Each item
    /// refers to its group and each group to WorksheetToolBar. Static fields initialize in textual
    /// order, so a field declared above the one it references would read null.
    /// </summary>
    internal static class ToolBarDefinitions
    {
        // ReSharper disable UnusedMember.Local

        #region Toolbars

        /// <summary>
        /// The Worksheet toolbar definition.
        /// </summary>
        [Export]
        public static ToolBarDefinition WorksheetToolBar = new ToolBarDefinition(2, "Worksheet");

        #endregion

        #region Worksheet

        /// <summary>
        /// The Worksheet toolbar item group.
        /// </summary>
        [Export]
        public static ToolBarItemGroupDefinition WorksheetToolBarGroup = new ToolBarItemGroupDefinition(WorksheetToolBar, 0);

        /// <summary>
        /// The ValidateRelease toolbar item.
        /// </summary>
        [Export]
        public static ToolBarItemDefinition ValidateReleaseGraphToolBarItem = new CommandToolBarItemDefinition<ValidateReleaseCommandDefinition>(WorksheetToolBarGroup, 0);
        /// <summary>
        /// The ReleaseGraph toolbar item.
        /// </summary>
        [Export]
        public static ToolBarItemDefinition ReleaseGraphToolBarItem = new CommandToolBarItemDefinition<ReleaseCommandDefinition>(WorksheetToolBarGroup, 1);

        /// <summary>
        /// The Settings toolbar item group.
        /// </summary>
        [Export]
        public static ToolBarItemGroupDefinition SettingsToolBarGroup = new ToolBarItemGroupDefinition(WorksheetToolBar, 1);

        /// <summary>
        /// The Settings toolbar item.
        /// </summary>
        [Export]
        public static ToolBarItemDefinition SettingsToolBarItem = new CommandToolBarItemDefinition<ShowSettingsCommandDefinition>(SettingsToolBarGroup, 0);


        /// <summary>
        /// The Selected object group.
        /// </summary>
        [Export]
        public static ToolBarItemGroupDefinition SelectedElementToolBarGroup = new ToolBarItemGroupDefinition(WorksheetToolBar, 2);

        /// <summary>
        /// The Selected Remove toolbar item.
        /// </summary>
        [Export]
        public static ToolBarItemDefinition RemoveSelectedToolBarItem = new CommandToolBarItemDefinition<RemoveSelectedCommandDefinition>(SelectedElementToolBarGroup, 0);

        /// <summary>
        /// The Selected Delete toolbar item.
        /// </summary>
        [Export]
        public static ToolBarItemDefinition DeleteSelectedToolBarItem = new CommandToolBarItemDefinition<DeleteSelectedCommandDefinition>(SelectedElementToolBarGroup, 1);
        #endregion

        // ReSharper restore UnusedMember.Local
    }
}
