using System.Windows.Controls;
using CYVIVEX.SmartStudio.Modules.WebServices.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.WebServices.Views
{
    /// <summary>
    /// Interaction logic for WebServicesView
    /// </summary>
    public partial class WebServicesView : UserControl
    {
        /// <summary>
        /// Casts DataContext, so this throws InvalidCastException if the view is bound to anything
        /// other than a WebServicesViewModel.
        /// </summary>
        WebServicesViewModel ViewModel
        {
            get { return (WebServicesViewModel)DataContext; }
        }

        public WebServicesView()
        {
            InitializeComponent();
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
