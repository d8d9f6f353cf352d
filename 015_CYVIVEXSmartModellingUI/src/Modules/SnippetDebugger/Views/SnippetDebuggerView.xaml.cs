/*
 * Code-behind of the snippet debugger view; it only loads its XAML.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.SnippetDebugger.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SnippetDebuggerView.xaml
    /// </summary>
    public partial class SnippetDebuggerView : UserControl
    {
        public SnippetDebuggerView()
        {
            InitializeComponent();
        }
    }
}
