using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.Compiler;
using CYVIVEX.SmartModelling.UI.Modules.SnippetEditor;
using CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.SnippetDebugger.ViewModels
{
	/// <summary>
	/// The snippet editor showing a snippet in its debuggable form (the class around it, its code
	/// between the tags) and keeping the compiled code's Debugger output of its last run.
	/// </summary>
	[Export(typeof(ISnippetDebuggerModule))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class SnippetDebuggerViewModel : SnippetEditorViewModel, ISnippetDebuggerModule
	{
		private readonly BindableCollection<string> _debugOutput = new BindableCollection<string>();

		[ImportingConstructor]
		public SnippetDebuggerViewModel()
		{ }

		public BindableCollection<string> DebugOutput
		{
			get { return _debugOutput; }
		}

		protected override string EditedCode
		{
			get { return Snippet.IsOverridden ? Snippet.CustomCodeDebugable : Snippet.DefaultCodeDebugable; }
			set { Snippet.CustomCodeDebugable = value; }
		}

		protected override void RunCode()
		{
			_debugOutput.Clear();
			Debugger.OutputChanged += Debugger_OutputChanged;
			try
			{
				base.RunCode();
			}
			finally
			{
				Debugger.OutputChanged -= Debugger_OutputChanged;
			}
		}

		private void Debugger_OutputChanged(object sender, DebuggerEventArgs e)
		{
			_debugOutput.Add(e.OutputMessage);
		}
	}
}
