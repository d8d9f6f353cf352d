/*
 * Code-behind for the relation picker control. When the control gets focus, it has the view model
 * from DataContext re-read its context from the current UI selection, rather than refresh its view
 * as the proxy picker does.
 */
using System.Windows;
using System.Windows.Controls;

using CYVIVEX.SmartModelling.UI.Modules.RelationPicker.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationPicker.Views
{
    /// <summary>
    /// Interaction logic for RelationPickerView.xaml
    /// </summary>
    public partial class RelationPickerView : UserControl
    {
        /// <summary>
        /// A null DataContext yields null, which the focus handler checks. A DataContext of any
        /// other type makes the cast throw.
        /// </summary>
        private RelationPickerViewModel ViewModel { get { return (RelationPickerViewModel)DataContext; } }

        #region Constructor
        public RelationPickerView()
        {
            InitializeComponent();
        }
        #endregion

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.RefreshContext();
            }
        }

    }
}
