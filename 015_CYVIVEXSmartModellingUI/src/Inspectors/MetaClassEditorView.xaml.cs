/*
 * Code-behind for the meta class editor view in the inspector; the constructor only loads the
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Inspectors
{
    /// <summary>
    /// Interaction logic for MetaClassEditorView.xaml
    /// </summary>
    public partial class MetaClassEditorView : UserControl
    {
        public MetaClassEditorView()
        {
            InitializeComponent();
        }
    }
}
