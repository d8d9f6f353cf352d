/*
 * Code-behind for the scoped object editor view; its navigate click handler hands the bound view
 * model to its own RequestNavigate method.
 */
using System.Windows;
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Inspectors
{
    /// <summary>
    /// Interaction logic for ScopedObjectEditorView.xaml
    /// </summary>
    public partial class ScopedObjectEditorView : UserControl
    {
        public ScopedObjectEditorView()
        {
            InitializeComponent();
        }

        private void OnNavigateClick(object sender, RoutedEventArgs e)
        {
            // The DataContext must be a ScopedObjectEditorViewModel; any other context makes this
            // cast throw.
            var editor = (ScopedObjectEditorViewModel)DataContext;
            editor.RequestNavigate(editor);
        }
    }
}
