/*
 * A document for editing, confirming and running one code snippet. Setting Snippet names the
 * document and builds a CodeEditor once, filled from the snippet's effective code. Typing marks
 * the document dirty. Confirm writes the text into the snippet's custom code, reads the input
 * parameters from its first parenthesis pair and clears the dirty flag. Run is enabled only while
 * the document is clean, so it compiles the last confirmed custom code against the environment's
 * assemblies and calls Studio.ObjectTest.TestObject. Compiler and debugger messages go to the
 * output window.
 */
using Caliburn.Micro;
using ICSharpCode.AvalonEdit.Highlighting;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Security.Cryptography;
using System.Threading.Tasks;
using CYVIVEX.Compiler;
using CYVIVEX.Kernel;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Commands;
using CYVIVEX.SmartModelling.UI.Modules.Debugable.Commands;
using CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.Commands;
using CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.Controls;
using CYVIVEX.SmartModelling.UI.Modules.Debugable.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using System.Windows;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.ViewModels
{
	using Common = CYVIVEX.SmartModelling.Common;
	/// <summary>
	/// Non-shared, so every import gets its own editor document.
	/// </summary>
	[Export(typeof(ISnippetEditorModule))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class SnippetEditorViewModel : PersistedDocument, ISnippetEditorModule,
		ICommandHandler<ConfirmCommandDefinition>,
		ICommandHandler<ClearCommandDefinition>,
		ICommandHandler<RunCommandDefinition>
	{
		/// <summary>
		/// These three names must match the namespace, class and method in the sample code, because
		/// RunCode calls that entry point.
		/// </summary>
		private const string NAMESPACE = "Studio";
		private const string CLASSNAME = "ObjectTest";
		private const string METHODNAME = "TestObject";
		private const string COL_PARAMETER = "Parameter";
		private const string COL_VALUE = "Value";
		private const string WHITESPACE = " ";
		private const string OUTPUTFILE_PREFIX = "CYVIVEX.Snippet.";
		private const string DLL_SUFFIX = ".dll";

		private SnippetViewModel _snippet;
		/// <summary>
		/// Custom code as of the last load or Confirm.
		/// </summary>
		private string _originalCode;
		private CodeEditor _codeEditor;
		/// <summary>
		/// Created with the object, so Parameters is never null.
		/// </summary>
		private ParameterInfoViewModel _parameters = new ParameterInfoViewModel();
		private Action<string> _saveMethod = null;

		[ImportingConstructor]
		public SnippetEditorViewModel()
		{ }

		#region Runnable

		[Inspectable(InspectableAttribute.AccessLevel.READ)]
		public ParameterInfoViewModel Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Takes the text between the first '(' and the next ')' in the custom code, splits it on
		/// commas, and keeps each part that is exactly "Type name". For example, "(Int32 count,
		/// String label)" yields two inputs, count and label. "params BaseClass[] x" has three
		/// tokens and is skipped. If no '(' is present, Parameters.Input keeps its old list.
		/// </summary>
		private void ExtractInputParameters()
		{
			string[] split = _snippet.CustomCode.Split(new[] { '(', ')' });
			if (split.Length > 1)
			{
				string[] parms = split[1].Split(new[] { ',' });

				List<InputParameter> list = new List<InputParameter>();
				for (int i = 0; i < parms.Length; i++)
				{
					string[] keypair = parms[i].Trim().Split(new[] { ' ' });
					if (keypair.Length == 2)
					{
						Type parameterType = FindType(keypair[0]);
						list.Add(new InputParameter() { Type = parameterType, Key = keypair[1] });
					}
				}
				Parameters.Input = list;
			}
		}

		/// <summary>
		/// Puts "system." in front when the name lacks it and looks the type up ignoring case, so
		/// "string" resolves to System.String. Because throwOnError is false, a name not found
		/// gives null.
		/// </summary>
		private Type FindType(string typeName)
		{
			string type = null;
			if (typeName.ToLower().StartsWith("system."))
				type = typeName;
			else
				type = "system." + typeName;
			return Type.GetType(type, false, true);
		}

		/// <summary>
		/// Returns every type in the loaded assemblies whose simple name equals className exactly,
		/// matching case, so several namespaces can give several results.
		/// </summary>
		public static Type[] getTypeByName(string className)
		{
			List<Type> returnVal = new List<Type>();

			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] assemblyTypes = a.GetTypes();
				for (int j = 0; j < assemblyTypes.Length; j++)
				{
					if (assemblyTypes[j].Name == className)
					{
						returnVal.Add(assemblyTypes[j]);
					}
				}
			}

			return returnVal.ToArray();
		}
		#endregion

		void ICommandHandler<ClearCommandDefinition>.Update(Command command)
		{
			command.Enabled = true;
		}

	    Task ICommandHandler<ClearCommandDefinition>.Run(Command command)
		{
			// Resets the text to the default code and marks the document dirty, which enables
			// Confirm and disables Run until it is confirmed.
			_codeEditor.Text = _snippet.DefaultCode;
			IsDirty = true;
			return TaskUtility.Completed;
		}

		Task ICommandHandler<ConfirmCommandDefinition>.Run(Command command)
		{
			// Goes through EditedCode's setter, which stores the text as the snippet's custom
			// code. Parameters are then read from that new code.
			EditedCode = _codeEditor.Text;
			_originalCode = _snippet.CustomCode;
            ExtractInputParameters();
			IsDirty = false;
			if (_saveMethod != null)
			{
				// The callback gets the confirmed text after the dirty flag is cleared.
				_saveMethod(_codeEditor.Text);
			}
		    return TaskUtility.Completed;
		}

		void ICommandHandler<RunCommandDefinition>.Update(Command command)
		{
			// Running needs a clean document, so unconfirmed edits are never compiled.
			command.Enabled = !IsDirty;
		}

		Task ICommandHandler<RunCommandDefinition>.Run(Command command)
		{
			RunCode();
		    return TaskUtility.Completed;
		}

		void ICommandHandler<ConfirmCommandDefinition>.Update(Command command)
		{
			// Dirty Bit
			command.Enabled = IsDirty;
		}

		public override bool ShouldReopenOnStart
		{
			get { return true; }
		}

		private void CodeEditor_TextChanged(object sender, EventArgs e)
		{
			IsDirty = true;
		}

		public override bool Equals(object obj)
		{
			SnippetEditorViewModel otherOBject = obj as SnippetEditorViewModel;
			return otherOBject != null && string.Equals(DisplayName, otherOBject.DisplayName);
		}

		public override void CanClose(Action<bool> callback)
		{
			// Runs the close-check coroutine and reports true unless that check is cancelled.
			Coroutine.BeginExecute(CanClose().GetEnumerator(), null, (o, e) => callback(!e.WasCancelled));
		}

		private IEnumerable<IResult> CanClose()
		{
			yield return new DocumentCloseResult(IsDirty, DisplayName);
		}

		public CodeEditor CodeEditor
		{
			get { return _codeEditor; }
			set
			{
				_codeEditor = value; 
				NotifyOfPropertyChange(() => CodeEditor);
			}
		}

		public SnippetViewModel Snippet
		{
			get
			{
				return _snippet;
			}
			set
			{
				// The field is set before LoadFrom so that editor setup reads the new snippet.
				_snippet = value;
				NotifyOfPropertyChange(() => Snippet);
				LoadFrom(_snippet);
			}
		}

		/// <summary>
		/// The snippet's code as this editor shows it (its custom code once overridden, else its
		/// default code) and as Confirm stores it.
		/// </summary>
		protected virtual string EditedCode
		{
			get { return _snippet.IsOverridden ? _snippet.CustomCode : _snippet.DefaultCode; }
			set { _snippet.CustomCode = value; }
		}

		/// <summary>
		/// Builds the editor only once. The text is loaded before the TextChanged handler is
		/// attached, so the initial load does not mark the document dirty.
		/// </summary>
		private void InitUI()
		{
			//Bind the UI
			if (_codeEditor == null)
			{
				_codeEditor = new CodeEditor();
				_codeEditor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinition("C#");
				if (_snippet != null)
				{
					_originalCode = EditedCode;

					_codeEditor.Text = _originalCode;
					if (_snippet.IsOverridden)
						ExtractInputParameters();
				}

				_codeEditor.TextChanged += CodeEditor_TextChanged;
			}
		}

		/// <summary>
		/// Uses the snippet already set. Only when none is set does it create an empty custom
		/// snippet named Unnamed.ucs whose default code is the generated sample.
		/// </summary>
		private void CreateNew()
		{
			if (_snippet == null)
			{
				DisplayName = "Unnamed.ucs";
				_snippet = new SnippetViewModel(new Common.Models.Code.SMCodeSnippetCustom());
				_snippet.DefaultCode = GetSampleCode();
			}
			InitUI();
		}

		private void LoadFrom(SnippetViewModel snippet)
		{
			if (snippet != null)
			{
				New(string.Format("{0}@{1}.{2}", snippet.Name, snippet.Description, "ucs"));
				SmartModelerUIService.PostOutputMessage(this, string.Format("Loaded snippet {0}", DisplayName));
			}
		}

		protected override Task DoNew()
		{
            CreateNew();
		    return TaskUtility.Completed;
		}

		protected override Task DoLoad(string filePath)
		{
			return TaskUtility.Completed;
		}

		protected override Task DoSave(string filePath)
		{
			return TaskUtility.Completed;
		}

		private void ApplyOriginalText()
		{
			_codeEditor.Text = _snippet.DefaultCode;
		}

		private void SetLanguage(ILanguageDefinition languageDefinition)
		{
			// A null definition switches highlighting off.
			_codeEditor.SyntaxHighlighting = languageDefinition != null ? languageDefinition.SyntaxHighlighting : null;
		}

		#region Run Code
		/// <summary>
		/// Compiles the snippet with the environment's assemblies and calls the test method
		/// </summary>
		protected virtual void RunCode()
		{
		    try
		    {
		        string snippet = _snippet.CustomCode;
                Compiler.Compiler compiler = new Compiler.Compiler(SmartModelerObjectService.CYVIVEXEnvironment);
                // References are, in order, the environment's assemblies, the plugin assemblies
                // for the Aeneas target, and the customizing assembly when it exists at the local
                // versions folder, current version, assembly short name.
                foreach (var assembly in SmartModelerObjectService.CYVIVEXEnvironment.Assemblies)
                {
                    compiler.Assemblies.Add(assembly.Key);
                }
                foreach (var plugin in SmartModelerObjectService.CYVIVEXEnvironment.GetInjectionManager().PluginAssemblies(Injection.TargetApplication.Aeneas))
                {
                    compiler.Assemblies.Add(plugin);
                }
                if (SmartModelerObjectService.CYVIVEXEnvironment.CustomizingManager != null)
                {
                    var customizingPath = Path.Combine(SmartModelerObjectService.CYVIVEXEnvironment.CustomizingManager.LocalVersionsFolderPath, SmartModelerObjectService.CYVIVEXEnvironment.CustomizingManager.CurrentCustomizingVersionText, SmartModelerObjectService.CYVIVEXEnvironment.FileSystem.AssemblyShortName);
                    var isCustomizingExist = File.Exists(customizingPath);
                    if (isCustomizingExist)
                        compiler.Assemblies.Add(customizingPath);
                }

		        // Handlers are attached just for this compile and run, so each run's messages
		        // reach the output window once.
		        compiler.Output += Compiler_Output;
                Debugger.OutputChanged += Debugger_OutputChanged;

                compiler.Code = snippet;
                
                // The tick count gives each run its own file name, such as
                // CYVIVEX.Snippet.<ticks>.dll.
                compiler.OutputFile = Path.Combine(SmartModelerObjectService.CYVIVEXEnvironment.FileSystem.LocalCompilePath, OUTPUTFILE_PREFIX + DateTime.Now.Ticks.ToString() + DLL_SUFFIX);
                // Compiled to a file on disk at OutputFile, not in memory.
                compiler.CompileInMemory = false;
                compiler.Execute(NAMESPACE, CLASSNAME, METHODNAME, GetParameters());

                compiler.Output -= Compiler_Output;
                Debugger.OutputChanged -= Debugger_OutputChanged;
            }
            catch (Exception e)
            {
                // Any compile or run failure is shown as an error message against this file, with
                // line and column 0.
                SmartModelerUIService.PostSmartMessage(this, e.Message, SmartModelerUIService.SmartMessageItemType.Error, FileName, 0, 0);
            }
		}

	    private void HightlightLine(int line)
		{
			CodeEditor.ScrollToLine(line);
		}

		/// <summary>
		/// Passes the Debugger.Output text that the running snippet writes on to the output window.
		/// </summary>
		private void Debugger_OutputChanged(object sender, DebuggerEventArgs e)
		{
			SmartModelerUIService.PostOutputMessage(this, e.OutputMessage);
		}

	    /// <summary>
	    /// The values entered for the parameters read from the code.
	    /// </summary>
	    private Dictionary<string, object> GetParameters()
	    {
		    return Parameters.Values;
	    }

	    private void Compiler_Output(object sender, CompilerEventArgs e)
		{
			SmartModelerUIService.PostOutputMessage(this, e.Message);
		}
		#endregion

		public void OnDragEnter(SMObject smartModel, int line)
		{
		}

		/// <summary>
		/// Makes it easy to produce workflow code
		/// </summary>
		public string GetInsertSnippet(SMObject smartModel)
		{
			// Only workflows produce code: a blank line followed by the call code built from the
			// workflow's display text and its UBIKID. Anything else returns null.
			if (smartModel is SMWorkflow)
			{
				var sb = new StringBuilder();
				sb.AppendLine();
				sb.AppendLine(CYVIVEX.Compiler.WorkflowAssembler.InvokeWorkflowCode(smartModel.DisplayText, smartModel.UBIKID.ToString()));
				return sb.ToString();
			}
			else
				return null;
		}

		private string GetSampleCode()
		{
			StringBuilder code = new StringBuilder();
			code.AppendLine("using System;");
			code.AppendLine("using System.Windows.Forms;");
			code.AppendLine("using CYVIVEX.Kernel;");
			// A using line for a runtime namespace is put behind "//" when no loaded type has that
			// namespace, so the sample still compiles without it.
			code.AppendLine((NamespaceExists(MetaClass.RUNTIME_NAMESPACE) ? "" : "//") + "using " + MetaClass.RUNTIME_NAMESPACE + ";");
			code.AppendLine((NamespaceExists(MetaClass.SYSTEM_RUNTIME_NAMESPACE) ? "" : "//") + "using " + MetaClass.SYSTEM_RUNTIME_NAMESPACE + ";");
			code.AppendLine("using CYVIVEX.Compiler;");
			code.AppendLine("using System.Linq;");
			code.AppendLine("");
			code.AppendLine("namespace Studio");
			code.AppendLine("{");
			code.AppendLine("\tpublic class ObjectTest");
			code.AppendLine("\t{");
			code.AppendLine("\t\t//The environment of the run, which a workflow call dropped in here uses");
			code.AppendLine("\t\tpublic CYVIVEXEnvironment Environment { get; set; }");
			code.AppendLine("");
			code.AppendLine("\t\tpublic void TestObject (params BaseClass[] InVariables)");
			code.AppendLine("\t\t{");
			code.AppendLine("\t\t\t//Example using static class debugger");
			code.AppendLine("\t\t\tDebugger.Output(this, \"*** Started\");");
			code.AppendLine("\t\t\tforeach (BaseClass obj in InVariables)");
			code.AppendLine("\t\t\t{");
			code.AppendLine("\t\t\t\tDebugger.Output(this, obj.Name + \" \" + obj.Description);");
			code.AppendLine("\t\t\t}");
			code.AppendLine("\t\t\tDebugger.Output(this, \"*** Finished\");");
			code.AppendLine("\t\t}");
			code.AppendLine("\t}");
			code.AppendLine("}");
			return code.ToString();
		}

		/// <summary>
		/// Used for sample code
		/// </summary>
		private bool NamespaceExists(string namespaceToCheck)
		{
			try
			{
				// Looks for any type in any loaded assembly whose namespace matches. If loading an
				// assembly's types throws, the answer is false.
				return AppDomain.CurrentDomain.GetAssemblies()
				  .SelectMany(assembly => assembly.GetTypes())
				  .Where(type => type.Namespace == namespaceToCheck)
				  .Select(type => type)
				  .Any();
			}
			catch
			{
				return false;
			}
		}

		public void OnDrop(SMObject smartModel, int line)
		{
		}
	}
}
