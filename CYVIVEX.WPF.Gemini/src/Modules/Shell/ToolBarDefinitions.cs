using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;

namespace CYVIVEX.WPF.Gemini.Modules.Shell
{
    /// <summary>
    /// The shell's standard toolbar and its open/save group.
    /// </summary>
    public static class ToolBarDefinitions
    {
        [Export]
        public static ToolBarDefinition StandardToolBar = new ToolBarDefinition(0, "Standard");

        [Export]
        public static ToolBarItemGroupDefinition StandardOpenSaveToolBarGroup = new ToolBarItemGroupDefinition(StandardToolBar, 8);
    }
}
