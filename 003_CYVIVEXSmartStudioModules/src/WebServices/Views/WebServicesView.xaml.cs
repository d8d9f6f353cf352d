/*
 * Code-behind that forwards each row button to WebServicesViewModel, passing the service that row
 * is bound to. Run and Stop take any DeployableViewModel, while Navigate casts it to WebViewModel,
 * so that button only works for web services.
 */
using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartStudio.Modules.WebServices.ViewModels;

namespace CYVIVEX.SmartStudio.Modules.WebServices.Views
{
    /// <summary>
    /// Interaction logic for WebServicesView
    /// </summary>
    public partial class WebServicesView : UserControl
    {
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

        /// <summary>
        /// The service of the clicked entry (its DataContext).
        /// </summary>
        private static DeployableViewModel Service(object sender)
        {
            // The button's DataContext is the row item, which must be a DeployableViewModel.
            return (DeployableViewModel)((FrameworkElement)sender).DataContext;
        }

        private void Run_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Run(Service(sender));
        }

        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Stop(Service(sender));
        }

        private void Navigate_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.RequestNavigate((WebViewModel)Service(sender));
        }
    }
}
