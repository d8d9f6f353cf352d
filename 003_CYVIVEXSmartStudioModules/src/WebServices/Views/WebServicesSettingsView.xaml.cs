using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartStudio.Modules.WebServices.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.WebServices.Views
{
    /// <summary>
    /// Interaction logic for WebServicesSettingsView
    /// </summary>
    public partial class WebServicesSettingsView : UserControl
    {
        /// <summary>
        /// Loads the XAML for the Web Services settings page; the path selection and the version
        /// choice go to the view model.
        /// </summary>
        public WebServicesSettingsView()
        {
            InitializeComponent();
        }

        WebServicesSettingsViewModel ViewModel
        {
            get { return (WebServicesSettingsViewModel)DataContext; }
        }

        private void SelectIISExpressExePath_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SelectIISExpressExePath();
        }

        private void Version_Checked(object sender, RoutedEventArgs e)
        {
            ViewModel.SelectVersion((VersionViewModel)((FrameworkElement)sender).DataContext);
        }
    }
}
