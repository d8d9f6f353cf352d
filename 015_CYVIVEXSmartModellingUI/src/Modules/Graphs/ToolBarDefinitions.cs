/*
 * Exports the Graph Editor toolbar and its item group through MEF. It places the scale to fit,
 * arrange, find meta class and import commands in that group in that order. The print item is not
 * put in this group but in the shell's standard open/save group, so it sits among the shell's file
 * buttons instead.
 */
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.ToolBars;
using CYVIVEX.WPF.Gemini.Modules.Shell;
using ShellToolBarDefinitions = CYVIVEX.WPF.Gemini.Modules.Shell.ToolBarDefinitions;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs
{
	internal static class ToolBarDefinitions
	{
		[Export]
		public static readonly ToolBarDefinition GraphEditorToolBar = new ToolBarDefinition(15, "Graph Editor");

		[Export]
		public static readonly ToolBarItemGroupDefinition GraphToolBarGroup = new ToolBarItemGroupDefinition(GraphEditorToolBar, 8);
		[Export]
		public static readonly ToolBarItemDefinition ScaleToFitGraphToolBarItem = new CommandToolBarItemDefinition <ScaleToFitCommandDefinition>(GraphToolBarGroup, 0);
		[Export]
		public static readonly ToolBarItemDefinition ArrangeGraphToolBarItem = new CommandToolBarItemDefinition <AutoArrangeCommandDefinition>(GraphToolBarGroup, 1);
		[Export]
		public static readonly ToolBarItemDefinition FindMetaClassToolBarItem = new CommandToolBarItemDefinition <FindMetaClassCommandDefinition>(GraphToolBarGroup, 2);
		[Export]
		public static readonly ToolBarItemDefinition ImportGraphToolBarItem = new CommandToolBarItemDefinition <ImportCommandDefinition>(GraphToolBarGroup, 3);
		/// <summary>
		/// Printing is attached to the shell's group rather than GraphToolBarGroup; its value 15
		/// places it among that group's items.
		/// </summary>
		[Export]
		public static readonly ToolBarItemDefinition PrintGraphToolBarItem = new CommandToolBarItemDefinition<PrintGraphCommandDefinition>(ShellToolBarDefinitions.StandardOpenSaveToolBarGroup, 15);
	}
}
