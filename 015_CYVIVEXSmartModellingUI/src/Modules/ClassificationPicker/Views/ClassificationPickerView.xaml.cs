/*
 * Code-behind for the Classification picker view; it asks its view model to refresh whenever the
 * control receives focus.
 */
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Modules.ClassificationPicker.ViewModels;
using System.Windows;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassificationPicker.Views
{
    public partial class ClassificationPickerView : UserControl
    {
        public ClassificationPickerView()
        {
            InitializeComponent();
        }

        private ClassificationPickerViewModel ViewModel
        {
            // A null DataContext yields null, while a DataContext of another type throws on the
            // cast.
            get { return (ClassificationPickerViewModel)DataContext; }
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.RefreshView();
        }
    }
}
