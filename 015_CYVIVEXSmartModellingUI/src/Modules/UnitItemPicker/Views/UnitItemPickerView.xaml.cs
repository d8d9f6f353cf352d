/*
 * Code-behind for the unit item picker control that asks its view model to refresh each time the
 * control gets focus.
 */
using System.Windows;
using System.Windows.Controls;

using CYVIVEX.SmartModelling.UI.Modules.UnitItemPicker.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.UnitItemPicker.Views
{
    /// <summary>
    /// Interaction logic for UnitItemPickerView
    /// </summary>
    public partial class UnitItemPickerView : UserControl
    {
        public UnitItemPickerView()
        {
            InitializeComponent();
        }

        private UnitItemPickerViewModel ViewModel
        {
            get
            {
                // A null DataContext gives null, which the focus handler skips, and any other type
                // makes the cast throw.
                return (UnitItemPickerViewModel)DataContext;
            }
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.RefreshView();
        }
    }
}
