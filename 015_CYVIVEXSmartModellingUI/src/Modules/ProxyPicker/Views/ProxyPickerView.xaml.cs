/*
 * Code-behind for the proxy picker control. When the control gets focus, it asks the view model
 * from DataContext to refresh its view, and it does nothing while no view model is set.
 */
using System.Windows;
using System.Windows.Controls;

using CYVIVEX.SmartModelling.UI.Modules.ProxyPicker.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.ProxyPicker.Views
{
    /// <summary>
    /// Interaction logic for ProxyPickerView.xaml
    /// </summary>
    public partial class ProxyPickerView : UserControl
    {
        /// <summary>
        /// A null DataContext yields null. A DataContext of any other type makes the cast throw.
        /// </summary>
        private ProxyPickerViewModel ViewModel { get { return (ProxyPickerViewModel)DataContext; } }

        #region Constructor
        public ProxyPickerView()
        {
            this.InitializeComponent();
        }
        #endregion

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.RefreshView();
        }
    }
}
