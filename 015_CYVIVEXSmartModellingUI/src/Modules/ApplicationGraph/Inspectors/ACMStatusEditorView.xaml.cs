/*
 * Code-behind for the status editor view; the constructor only loads the layout defined in its
 * XAML file.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Inspectors
{
    /// <summary>
    /// Interaction logic for ACMStatusEditorView.xaml
    /// </summary>
    public partial class ACMStatusEditorView : UserControl
    {
        public ACMStatusEditorView()
        {
            InitializeComponent();
        }
    }
}
