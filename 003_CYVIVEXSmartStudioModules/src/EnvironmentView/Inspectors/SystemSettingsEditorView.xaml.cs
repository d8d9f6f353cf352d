using System.Windows;
using System.Windows.Controls;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentView.Inspectors
{
    /// <summary>
    /// Interaction logic for SystemSettingsEditorView.xaml
    /// </summary>
    public partial class SystemSettingsEditorView : UserControl
    {
        /// <summary>
        /// Code-behind loads the XAML and hands loading and saving to the view model.
        /// </summary>
        public SystemSettingsEditorView()
        {
            InitializeComponent();
        }

        private SystemSettingsEditorViewModel ViewModel
        {
            get { return (SystemSettingsEditorViewModel)DataContext; }
        }

        /// <summary>
        /// The rows are built from the edited settings when the view is shown.
        /// </summary>
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.Initialize();
        }

        private void Commit_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Commit();
        }
    }
    public partial class InjectionMetaDataEditorView : UserControl
    {
        /// <summary>
        /// The injection metadata view follows the same pattern and is kept in this file.
        /// </summary>
        public InjectionMetaDataEditorView()
        {
            InitializeComponent();
        }
    }
}
