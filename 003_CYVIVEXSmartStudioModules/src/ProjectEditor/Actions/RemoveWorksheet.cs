/*
 * Undoable removal of a worksheet from a project: Execute closes the worksheet's open document if
 * one was found, then drops the worksheet from the view model's list and from the underlying
 * project's list; Undo adds it back to both and reopens that same document.
 */
using System.Collections.Generic;
using CYVIVEX.SmartModelling.UI.Organization;
using CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels;
using Caliburn.Micro;
using CYVIVEX.WPF.Gemini.Framework;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;


namespace CYVIVEX.SmartStudio.Modules.ProjectEditor.Actions
{
	public class RemoveWorksheet : IUndoableAction
	{
		ProjectViewModel _project;
		IWorksheet _worksheet;
		WorksheetViewModel _vm;

		public RemoveWorksheet(ProjectViewModel project, IWorksheet worksheet)
		{
			_project = project;
			_worksheet = worksheet;
			// Looked up once here, so Undo reopens the same view model that Execute closed.
			_vm = _project.GetViewModelFromWorksheet(_worksheet);
		}

		#region IUndoableAction Members

		public string Name
		{
			get
			{
				return "Remove Worksheet " + _worksheet.Name;
			}
		}

		public void Execute()
		{
			if ( _vm != null)
			{
				_vm.CloseWithoutAsking = true;
				_vm.TryClose(true);
			}
			_project.Worksheets.Remove(_worksheet);
			// A null Project skips this list, so only the view model's list changes.
			_project.Project?.AllWorksheets.Remove(_worksheet);
		}

		public void Undo()
		{
			_project.Worksheets.Add(_worksheet);
			_project.Project?.AllWorksheets.Add(_worksheet);
			// Reopens the document only when a view model existed at construction.
			if (_vm != null)
			{
				IoC.Get<IShell>().OpenDocument(_vm);
			}
		}

		#endregion
	}
}
