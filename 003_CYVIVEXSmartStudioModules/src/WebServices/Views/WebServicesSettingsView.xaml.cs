using System.Windows.Controls;

namespace CYVIVEX.SmartStudio.Modules.WebServices.Views
{
    /// <summary>
    /// Interaction logic for WebServicesSettingsView
    /// </summary>
    public partial class WebServicesSettingsView : UserControl
    {
        /// <summary>
        /// Only loads the XAML for the Web Services settings page.
        /// </summary>
        public WebServicesSettingsView()
        {
            InitializeComponent();
        }
    }
}
