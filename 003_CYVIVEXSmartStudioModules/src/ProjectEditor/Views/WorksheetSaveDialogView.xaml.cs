/*
 * Save prompt window whose three buttons each store a choice in the view model's Result and close
 * the window, so the caller reads Result after the window closes.
 */
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.ProjectEditor.Views
{
		public partial class WorksheetSaveDialogView : Window
		{
			WorksheetSaveDialogViewModel ViewModel
			{
				get
				{
					// A DataContext of another type throws here, and a null one makes each handler
					// throw.
					return (WorksheetSaveDialogViewModel)DataContext;
				}
			}

			public WorksheetSaveDialogView()
			{
				InitializeComponent();
			}

			void SaveButton_Click(object sender, RoutedEventArgs e)
			{
				ViewModel.Result = WorksheetSaveDialogViewModel.DialogResult.SaveAll;
				Close();
			}

			void DiscardButton_Click(object sender, RoutedEventArgs e)
			{
				ViewModel.Result = WorksheetSaveDialogViewModel.DialogResult.DiscardAll;
				Close();
			}

			void CancelButton_Click(object sender, RoutedEventArgs e)
			{
				ViewModel.Result = WorksheetSaveDialogViewModel.DialogResult.Cancel;
				Close();
			}

	}
}
