using System.Windows.Controls;

namespace CYVIVEX.SmartStudio.Modules.ProjectEditor.Views
{
	/// <summary>
	/// Interaction logic for ProjectSettingsView.xaml
	/// </summary>
	public partial class ProjectSettingsView : UserControl
	{
		/// <summary>
		/// The language list is bound to Languages in XAML; no logic here.
		/// </summary>
		public ProjectSettingsView()
		{
			InitializeComponent();
		}
	}
}
