/*
 * Declares the graph Import command with its text, tooltip and icon. Unlike the other graph
 * commands, it exports no keyboard shortcut of its own.
 */
using System;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs
{
	[CommandDefinition]
	public class ImportCommandDefinition : CommandDefinition
	{
		public const string CommandName = "Graph.Import";

		public override string Name => CommandName;

		public override string Text => "Import...";

		public override string ToolTip => "Imports from a file";

		public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/import.png");

		public ImportCommandDefinition()
	    {
        }
    }
}
