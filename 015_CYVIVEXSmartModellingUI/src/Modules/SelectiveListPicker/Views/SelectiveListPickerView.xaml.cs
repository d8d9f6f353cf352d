/*
 * Code-behind for the selective list picker control that asks its view model to refresh each time
 * the control gets focus.
 */
using System.Windows;
using System.Windows.Controls;

using CYVIVEX.SmartModelling.UI.Modules.SelectiveListPicker.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.SelectiveListPicker.Views
{
    /// <summary>
    /// Interaction logic for SelectiveListPickerView
    /// </summary>
    public partial class SelectiveListPickerView : UserControl
    {
        public SelectiveListPickerView()
        {
            InitializeComponent();
        }

        private SelectiveListPickerViewModel ViewModel
        {
            get
            {
                // A null DataContext gives null, which the focus handler skips, and any other type
                // makes the cast throw.
                return (SelectiveListPickerViewModel)DataContext;
            }
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.RefreshView();
        }
    }
}
