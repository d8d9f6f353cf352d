namespace CYVIVEX.SmartModelling.UI.Modules.SnippetEditor
{
    using CYVIVEX.WPF.Gemini.Framework.ToolBars;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Statically defines the tool bar items and groups added by this module.
    /// </summary>
    internal static class ToolBarDefinitions
    {
        #region Tool Bar Groups

        /// <summary>
        /// Toolbar at order 20. Its item group, at order 8, is where snippet editor commands
        /// attach.
        /// </summary>
        [Export]
        public static ToolBarDefinition SnippetEditorToolBar = new ToolBarDefinition(20, "Snippet Editor");

        [Export]
        public static ToolBarItemGroupDefinition CodeToolBarGroup = new ToolBarItemGroupDefinition(SnippetEditorToolBar, 8);

        #endregion
    }
    
}
