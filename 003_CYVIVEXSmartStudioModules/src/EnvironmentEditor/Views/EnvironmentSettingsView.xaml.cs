using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartStudio.Modules.DBConnection.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentEditor.Views
{
    /// <summary>
    /// Logique d'interaction pour EnvironmentSettingsView.xaml
    /// </summary>
    public partial class EnvironmentSettingsView : UserControl
    {
        /// <summary>
        /// The environment's database settings page (DBConnectionSettingsViewModel): the tool paths,
        /// each with its file selection, and the blob address format.
        /// </summary>
        public EnvironmentSettingsView()
        {
            this.InitializeComponent();
        }

        private DBConnectionSettingsViewModel ViewModel
        {
            get { return (DBConnectionSettingsViewModel)this.DataContext; }
        }

        private void SelectSQLPackageExePath_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SelectSQLPackageExePath();
        }

        private void SelectAzCopyExePath_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SelectAzCopyExePath();
        }
    }
}
