/*
 * Code-behind for the Property picker view; it refreshes its view model whenever the control gets
 * focus.
 */
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Modules.PropertyPicker.ViewModels;
using System.Windows;

namespace CYVIVEX.SmartModelling.UI.Modules.PropertyPicker.Views
{
    public partial class PropertyPickerView : UserControl
    {
        public PropertyPickerView()
        {
            InitializeComponent();
        }

        private PropertyPickerViewModel ViewModel
        {
            get { return (PropertyPickerViewModel)DataContext; }
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // Skipped while DataContext is null; a DataContext of another type would throw in the
            // cast.
            if (ViewModel != null)
                ViewModel.RefreshView();
        }
    }
}
