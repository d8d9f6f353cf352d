/*
 * Code-behind for the editor view of a scope connection's link property; the constructor only
 * loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Inspectors
{
    /// <summary>
    /// Interaction logic for ScopeConnectionLinkPropertyEditorView.xaml
    /// </summary>
    public partial class ScopeConnectionLinkPropertyEditorView : UserControl
    {
        public ScopeConnectionLinkPropertyEditorView()
        {
            InitializeComponent();
        }
    }
}
