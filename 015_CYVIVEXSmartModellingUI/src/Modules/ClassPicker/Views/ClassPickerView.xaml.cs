/*
 * Code-behind for the class picker control. It forwards two UI events to the view model held in
 * DataContext: gaining focus refreshes the picker's view, and a change of the tree's selected item
 * sets the view model's selected object.
 */
using System.Windows;
using System.Windows.Controls;

using CYVIVEX.SmartModelling.UI.Modules.ClassPicker.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;

namespace CYVIVEX.SmartModelling.UI.Modules.ClassPicker.Views
{
    /// <summary>
    /// Interaction logic for ClassPickerView.xaml
    /// </summary>
    public partial class ClassPickerView : UserControl
    {
        /// <summary>
        /// A null DataContext yields null, which both handlers check. A DataContext of any other
        /// type makes the cast throw.
        /// </summary>
        private ClassPickerViewModel ViewModel { get { return (ClassPickerViewModel)DataContext; } }

        #region Constructor
        public ClassPickerView()
        {
            this.InitializeComponent();
        }
        #endregion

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
            // A new item that is not a PickerItemViewModel clears the selection to null through
            // the as cast.
            if (ViewModel != null)
                ViewModel.SelectedObject = e.NewValue as PickerItemViewModel;
        }
    }
}
