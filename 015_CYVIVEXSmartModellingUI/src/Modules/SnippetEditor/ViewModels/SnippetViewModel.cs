/*
 * Wraps a code snippet model for binding. The code setters write through to the model and then
 * Refresh, which notifies every code property and the workflow list. The debuggable properties
 * give a round trip: the getters put the code between fixed tag lines, adding a class wrapper for
 * snippets that are not custom, and the setter keeps only the text between those tags. Workflows
 * is read anew from the custom code on each get by scanning for start and end marker comments.
 */
using Caliburn.Micro;
using System;
using System.Linq;
using System.Text;
using CYVIVEX.SmartModelling.Common.Models.Code;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.ViewModels
{
	using Common = CYVIVEX.SmartModelling.Common;
	public class SnippetViewModel : SmartModelViewModel
	{
		public SnippetViewModel(ISMCodeSnippet snippet)
		{
			SmartModel = snippet;
		}

		public ISMCodeSnippet SmartModel
		{
			get { return base.SmartModel as ISMCodeSnippet; }
			// A value that is not an SMObject is stored as null.
			set { base.SmartModel = value as Common.Models.SMObject; }
		}

		public string CustomCode
		{
			get { return SmartModel.CustomCode; }
			set
			{
				SmartModel.CustomCode = value;
				Refresh();
			}
		}

		public string DefaultCode
		{
			get { return SmartModel.DefaultCode; }
			set
			{
				SmartModel.DefaultCode = value;
				Refresh();
			}
		}

		public string CustomCodeDebugable
		{
			get { return GetDebugableSnippet(CustomCode); }
			set
			{
				CustomCode = CleanDebugableCode(value);
			}
		}

		public string DefaultCodeDebugable
		{
			get { return GetDebugableSnippet(DefaultCode); }
		}

		/// <summary>
		/// Strips off signatures
		/// </summary>
		private string CleanDebugableCode(string code)
		{
			// The start index is moved past the open tag, so only the text between the tags is
			// kept. For "//<ROSLYN>\nfoo();\n//</ROSLYN>" the result is "foo();". A missing tag,
			// or a close tag before the open tag, returns the default code instead.
			int startIndex = code.IndexOf(GetDebugableOpenTag());
			if (startIndex > -1)
				startIndex += GetDebugableOpenTag().Length;
			int endIndex = code.IndexOf(GetDebugableCloseTag());

			if (startIndex > -1 && endIndex > startIndex)
			{
				string result = code.Substring(startIndex, endIndex - startIndex);
				return result.Trim();
			}
			else
				return DefaultCode;
		}

		/// <summary>
		/// Adds class signatures and inheritance, whilst the tags must never be moved or edited
		/// </summary>
		private string GetDebugableSnippet(string code)
		{
			var sb = new StringBuilder();

			// Snippets that are not custom are wrapped as "public class Description : Inheritance
			// { … }". Custom snippets get only the tag lines.
			if (!(SmartModel is SMCodeSnippetCustom))
			{
				sb.AppendLine(string.Format("public class {0} : {1}", SmartModel.Description, SmartModel.Inheritance));
				sb.AppendLine("{");
			}
			// The warnings are there because CleanDebugableCode drops everything outside the tags.
			sb.AppendLine("//DO NOT MOVE OR EDIT THE FOLLOWING LINE OR ANYTHING BEFORE IT!");
			sb.AppendLine(GetDebugableOpenTag());

			sb.AppendLine(code);

			sb.AppendLine(GetDebugableCloseTag());
			sb.AppendLine("//DO NOT MOVE OR EDIT THE PRECEDING LINE OR ANYTHING AFTER IT!");
			if (!(SmartModel is SMCodeSnippetCustom))
			{
				sb.AppendLine("}");
			}
			return sb.ToString();
		}

		private string GetDebugableOpenTag()
		{
			return string.Format("//<ROSLYN>");
		}

		private string GetDebugableCloseTag()
		{
			return string.Format("//</ROSLYN>");
		}

		public bool IsOverridden
		{
			get { return SmartModel.IsOverridden; }
			set
			{
				SmartModel.IsOverridden = value;
				Refresh();
			}
		}

		public bool IsInherited
		{
			get { return SmartModel.IsInherited; }
		}

		private const string WF_START_MARKER = "//*** Calling CYVIVEX Workflow:";
		private const string WF_END_MARKER = "//*** End of calling CYVIVEX Workflow";
		private const string WF_GUID_MARKER = "new System.Guid";
		public BindableCollection<WorkflowViewModel> Workflows
		{
			get { return FindWorkflows(); }
		}

		/// <summary>
		/// Finds any workflows in the custom code which are to be debuggable
		/// </summary>
		private BindableCollection<WorkflowViewModel> FindWorkflows()
		{
			BindableCollection<WorkflowViewModel> result = new BindableCollection<WorkflowViewModel>();

			if (CustomCode != null)
			{
				// Splits on CRLF, CR or LF, so line breaks of any style are handled.
				var lines = CustomCode.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

				int workflowStart = -1;
				int workflowFinish = -1;
				string workflowName = null;
				Guid workflowGuid = Guid.Empty;

				for (int i = 0; i < lines.Length; i++)
				{
					var line = lines[i];
					if (line.Contains(WF_START_MARKER))
					{
						workflowStart = i;
						// The name is the text after the first colon on the line, leading space
						// included.
						workflowName = line.Substring(line.IndexOf(':') + 1);
					}

					// Between a start marker and an end marker, lines are checked for the end
					// marker and for a Guid. A second start marker before any end marker restarts
					// the block, but a Guid already found is kept.
					if (workflowStart > -1)
					{
						if (line.Contains(WF_END_MARKER))
							workflowFinish = i;

						//Lets try and check for a GUID
						if (line.Contains(WF_GUID_MARKER))
						{
							// Splitting on '"' puts quoted text at odd indexes. The first quoted
							// part, for example the string argument to new System.Guid, is tried
							// as the workflow id.
							var possibleGuid = line.Split('"').Where((item, index) => index % 2 != 0).FirstOrDefault();
							Guid guid = Guid.Empty;
							if (Guid.TryParse(possibleGuid, out guid))
							{
								if (guid != Guid.Empty)
									workflowGuid = guid;
							}
						}
					}

					//Found a workflow
					if (workflowStart > -1 && workflowFinish > -1)
					{
						WorkflowViewModel wvm = new WorkflowViewModel();
						if (workflowName != null)
							wvm.Text = workflowName;
						else
							wvm.Text = "<UNNAMED WORKFLOW>";
						if (workflowGuid != Guid.Empty)
						{
							// The workflow is linked to a known workflow whose UBIKID matches the
							// Guid. Without a match, only the text is set.
							var match = SmartModelerObjectService.Workflows.FirstOrDefault(a => a.SmartModel.UBIKID.Equals(workflowGuid));
							if (match != null)
								wvm.SmartModel = match.SmartModel as Common.Models.SMWorkflow;
						}
						result.Add(wvm);


						//Reset goal posts
						workflowStart = -1;
						workflowFinish = -1;
						workflowName = null;
						workflowGuid = Guid.Empty;
					}
				}
			}

			return result;
		}

		public override void Refresh()
		{
			base.Refresh();
			NotifyOfPropertyChange(() => CustomCode);
			NotifyOfPropertyChange(() => DefaultCode);
			NotifyOfPropertyChange(() => IsOverridden);
			NotifyOfPropertyChange(() => IsInherited);
			// Notifies Workflows so that bindings read the custom code again after each change.
			NotifyOfPropertyChange(() => Workflows);
		}
	}
}
