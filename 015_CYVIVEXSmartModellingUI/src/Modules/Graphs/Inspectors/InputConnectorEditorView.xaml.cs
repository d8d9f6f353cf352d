/*
 * Code-behind for the input connector editor view. Its navigate click handler casts the
 * DataContext to InputConnectorEditorViewModel and asks it to navigate, so any other DataContext
 * type throws on the cast.
 */
using System.Windows;
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Inspectors
{
    /// <summary>
    /// Interaction logic for InputConnectorEditorView.xaml
    /// </summary>
    public partial class InputConnectorEditorView : UserControl
    {
        public InputConnectorEditorView()
        {
            InitializeComponent();
        }

        private void OnNavigateClick(object sender, RoutedEventArgs e)
        {
            var editor = (InputConnectorEditorViewModel)DataContext;
            editor.RequestNavigate(editor);
        }
    }
}
