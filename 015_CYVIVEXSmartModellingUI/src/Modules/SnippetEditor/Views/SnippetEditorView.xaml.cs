/*
 * Code-behind for the snippet editor view that moves keyboard focus to the next focusable element
 * once the control has loaded.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.SnippetEditor.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for SnippetEditorView.xaml
    /// </summary>
    public partial class SnippetEditorView : UserControl
    {

        public SnippetEditorView()
        {
            InitializeComponent();
            this.Loaded += (sender, e) => this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
    }
}
