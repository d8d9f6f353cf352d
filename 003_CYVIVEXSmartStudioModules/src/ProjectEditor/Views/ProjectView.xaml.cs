using CYVIVEX.SmartModelling.UI.Organization;
using CYVIVEX.SmartStudio.Modules.ProjectEditor.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace CYVIVEX.SmartStudio.Modules.ProjectEditor.Views
{

	public partial class ProjectView : UserControl
	{
		/// <summary>
		/// Typed access to DataContext. The cast throws when DataContext is another type.
		/// </summary>
		ProjectViewModel ViewModel
		{
			get
			{
				return (ProjectViewModel)DataContext;
			}
		}


		#region Constructors

		public ProjectView()
		{
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Opens the clicked worksheet of the project.
		/// </summary>
		void Worksheet_Click(object sender, RoutedEventArgs e)
		{
			ViewModel.OpenWorksheet((IWorksheet)((FrameworkElement)sender).DataContext);
		}

		/// <summary>
		/// Removes the worksheet from the project (undoable).
		/// </summary>
		void RemoveWorksheet_Click(object sender, RoutedEventArgs e)
		{
			ViewModel.RemoveWorksheet((IWorksheet)((FrameworkElement)sender).DataContext);
		}
	}
}
