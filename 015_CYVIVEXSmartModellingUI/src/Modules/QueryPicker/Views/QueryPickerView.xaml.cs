/*
 * Code-behind for the query picker control that asks its view model to refresh each time the
 * control gets focus.
 */
using System.Windows;
using System.Windows.Controls;

using CYVIVEX.SmartModelling.UI.Modules.QueryPicker.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.QueryPicker.Views
{
    /// <summary>
    /// Interaction logic for QueryPickerView
    /// </summary>
    public partial class QueryPickerView : UserControl
    {
        public QueryPickerView()
        {
            InitializeComponent();
        }

        private QueryPickerViewModel ViewModel
        {
            get
            {
                // A null DataContext gives null, which the focus handler skips, and any other type
                // makes the cast throw.
                return (QueryPickerViewModel)DataContext;
            }
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.RefreshView();
        }
    }
}
