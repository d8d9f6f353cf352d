/*
 * Declares the graph command for finding and inserting a meta class, with its menu text, tooltip,
 * icon and a Ctrl+E keyboard shortcut.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs
{
	[CommandDefinition]
	public class FindMetaClassCommandDefinition : CommandDefinition
	{
		public const string CommandName = "Graph.FindMetaClass";

		public override string Name => CommandName;

		public override string Text => "Find MetaClass";

		public override string ToolTip => "Find and insert MetaClass";

		public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Class.png");

		public FindMetaClassCommandDefinition()
	    {
        }

        /// <summary>
        /// This is exported as a static field, so the composition container collects the Ctrl+E
        /// binding without needing an instance. The type argument ties the binding to this command.
        /// </summary>
        [Export]
        public static readonly CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<FindMetaClassCommandDefinition>(new KeyGesture(Key.E, ModifierKeys.Control), 5);
    }
}
