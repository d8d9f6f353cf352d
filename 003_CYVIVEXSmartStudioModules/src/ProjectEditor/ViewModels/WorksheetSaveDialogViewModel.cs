/*
 * Holds the worksheets listed in the save prompt and the button choice the view writes back into
 * Result.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels
{
	[Export(typeof(WorksheetSaveDialogViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class WorksheetSaveDialogViewModel : ViewModelBase
	{
		private BindableCollection<WorksheetViewModel> _worksheets;

		public WorksheetSaveDialogViewModel()
		{
			
		}

		public BindableCollection<WorksheetViewModel> Worksheets
		{
			get {
				return _worksheets ?? ( _worksheets = new BindableCollection<WorksheetViewModel>());
			}
		}
		/// <summary>
		/// Defaults to SaveAll, the enum's zero value, until a button handler sets it.
		/// </summary>
		public DialogResult Result { get; set; }

		public enum DialogResult
		{
			SaveAll,
			DiscardAll,
			Cancel
		}
	}
}
