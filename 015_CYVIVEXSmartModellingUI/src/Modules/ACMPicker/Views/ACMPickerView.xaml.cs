/*
 * Code-behind for the ACM picker control. It refreshes the view model whenever the control gets
 * focus and copies the tree's new selection into the view model. Both handlers do nothing while
 * DataContext is null.
 */
using System.Windows;
using System.Windows.Controls;

using CYVIVEX.SmartModelling.UI.Modules.ACMPicker.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;

namespace CYVIVEX.SmartModelling.UI.Modules.ACMPicker.Views
{
    /// <summary>
    /// Interaction logic for ACMPickerView
    /// </summary>
    public partial class ACMPickerView : UserControl
    {
        public ACMPickerView()
        {
            InitializeComponent();
        }

        private ACMPickerViewModel ViewModel
        {
            get
            {
                // A null DataContext yields null here, and any other value that is not an
                // ACMPickerViewModel makes the cast throw.
                return (ACMPickerViewModel)DataContext;
            }
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.RefreshView();
        }

        /// <summary>
        /// The tree's selected item is the picker's selected object.
        /// </summary>
        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A selection that is not a PickerItemViewModel sets SelectedObject to null.
            if (ViewModel != null)
                ViewModel.SelectedObject = e.NewValue as PickerItemViewModel;
        }
    }
}
