/*
 * Code-behind of the text box editor view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors
{
    public partial class TextBoxEditorView : UserControl
    {
        public TextBoxEditorView()
        {
            InitializeComponent();
        }
    }
}
