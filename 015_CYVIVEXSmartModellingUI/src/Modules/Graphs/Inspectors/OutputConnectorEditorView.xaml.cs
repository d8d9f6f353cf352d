/*
 * Code-behind for the output connector editor view. Its navigate click handler casts the
 * DataContext to OutputConnectorEditorViewModel and asks it to navigate, so any other DataContext
 * type throws on the cast.
 */
using System.Windows;
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Inspectors
{
    /// <summary>
    /// Interaction logic for OutputConnectorEditorView.xaml
    /// </summary>
    public partial class OutputConnectorEditorView : UserControl
    {
        public OutputConnectorEditorView()
        {
            InitializeComponent();
        }

        private void OnNavigateClick(object sender, RoutedEventArgs e)
        {
            var editor = (OutputConnectorEditorViewModel)DataContext;
            editor.RequestNavigate(editor);
        }
    }
}
