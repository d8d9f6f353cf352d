using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.Debugable.Commands;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Menus;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;

namespace CYVIVEX.SmartModelling.UI.Modules.Debugable
{
    /// <summary>
    /// Base of the modules whose documents run code: their Run command is in the Debug menu and on
    /// the snippet editor's toolbar.
    /// </summary>
    public abstract class DebugableModule : ModuleBase
    {
        [Export]
        public static MenuItemGroupDefinition DebugMenuGroup = new MenuItemGroupDefinition(Modules.MenuDefinitions.DebugMenuDefinition, 0);

        [Export]
        public static MenuItemDefinition RunMenuItem = new CommandMenuItemDefinition<RunCommandDefinition>(DebugMenuGroup, 0);

        [Export]
        public static ToolBarItemDefinition RunToolBarItem = new CommandToolBarItemDefinition<RunCommandDefinition>(SnippetEditor.ToolBarDefinitions.CodeToolBarGroup, 0);
    }
}
