/*
 * Code-behind for the delete-configuration editor view; the constructor only loads the layout
 * defined in its XAML file.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Inspectors
{
    /// <summary>
    /// Interaction logic for ACMDeleteConfigEditorView.xaml
    /// </summary>
    public partial class ACMDeleteConfigEditorView : UserControl
    {
        public ACMDeleteConfigEditorView()
        {
            InitializeComponent();
        }
    }
}
