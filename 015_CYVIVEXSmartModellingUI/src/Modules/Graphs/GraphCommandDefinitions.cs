/*
 * Declares three graph editor commands: auto arrange, scale to fit and print. Each one's Name
 * returns its CommandName constant, so other code can refer to the command by type or by string.
 * Each class also exports a static keyboard shortcut: Ctrl+Alt+A, Ctrl+Alt+F and Ctrl+P. The
 * classes hold no state. Their icons are pack URIs into the UI assembly's Images folder, so
 * renaming or moving those image resources breaks the icon lookup.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Framework.Commands;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs
{
	/// <summary>
	/// Defines a "Auto Arrange" command.
	/// </summary>
	[CommandDefinition]
	public class AutoArrangeCommandDefinition : CommandDefinition
	{
		/// <summary>
		/// This is a const so callers can match the command by string without creating the
		/// definition.
		/// </summary>
		public const string CommandName = "Graph.AutoArrange";

		public override string Name => CommandName;

		public override string Text => "Arrange Elements";

		public override string ToolTip => "Arrange Elements automatically";

		public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Arrange.png");

        public AutoArrangeCommandDefinition()
        {
        }

        /// <summary>
        /// As a static readonly field, the gesture is built once per type and the same object is
        /// shared by every import.
        /// </summary>
        [Export]
        public static readonly CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<AutoArrangeCommandDefinition>(new KeyGesture(Key.A, ModifierKeys.Alt | ModifierKeys.Control), 5);
    }

	/// <summary>
	/// Defines a "Scale to Fit" command.
	/// </summary>
	[CommandDefinition]
	public class ScaleToFitCommandDefinition : CommandDefinition
	{
		public const string CommandName = "Graph.ScaleToFit";

		public override string Name => CommandName;

		public override string Text => "Scale to Fit";

		public override string ToolTip => "Scale to Fit";

		public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Fullscreen.png");

        public ScaleToFitCommandDefinition()
        {
        }
        [Export]
        public static readonly CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<ScaleToFitCommandDefinition>(new KeyGesture(Key.F, ModifierKeys.Alt | ModifierKeys.Control), 5);
    }

	/// <summary>
	/// Defines print command.
	/// </summary>
	[CommandDefinition]
	public class PrintGraphCommandDefinition : CommandDefinition
	{
		public const string CommandName = "Graph.Print";

		public override string Name => CommandName;

		public override string Text => "Print";

		public override string ToolTip => "Print Graph";

		public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Print.png");

        public PrintGraphCommandDefinition()
        {
        }
        [Export]
        public static readonly CommandKeyboardShortcut KeyGesture = new CommandKeyboardShortcut<PrintGraphCommandDefinition>(new KeyGesture(Key.P, ModifierKeys.Control), 5);
    }
}
