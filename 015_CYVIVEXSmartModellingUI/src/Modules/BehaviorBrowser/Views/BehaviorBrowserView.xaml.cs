/*
 * Code-behind for the behaviors pane that passes double-clicks on tree items to
 * BehaviorBrowserViewModel.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.BehaviorBrowser.Views
{
    using CYVIVEX.SmartModelling.UI.Modules.BehaviorBrowser.ViewModels;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for BehaviorBrowserView
    /// </summary>
    public partial class BehaviorBrowserView : UserControl
    {
        #region Members
        #endregion

        #region Constructors
        public BehaviorBrowserView()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Properties

        private BehaviorBrowserViewModel ViewModel
        {
            // The cast throws if DataContext is set to any other type.
            get { return (BehaviorBrowserViewModel)this.DataContext; }
        }
        #endregion

        /// <summary>
        /// A double-clicked snippet or workflow opens in its editor.
        /// </summary>
        private void OnItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a TreeView; its SelectedItem may be null, and RequestNavigate
            // ignores null.
            ViewModel.RequestNavigate(((TreeView)sender).SelectedItem);
        }

    }
}
