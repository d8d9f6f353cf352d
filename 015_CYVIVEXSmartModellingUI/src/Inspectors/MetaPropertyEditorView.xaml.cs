/*
 * Code-behind for the meta property editor view in the inspector; the constructor only loads the
 * layout defined in XAML.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Inspectors
{
    /// <summary>
    /// Interaction logic for MetaPropertyEditorView.xaml
    /// </summary>
    public partial class MetaPropertyEditorView : UserControl
    {
        public MetaPropertyEditorView()
        {
            InitializeComponent();
        }
    }
}
