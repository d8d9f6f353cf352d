/*
 * View of the data type editor; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Inspectors
{
    public partial class DataTypeEditorView : UserControl
    {
        public DataTypeEditorView()
        {
            InitializeComponent();
        }
    }
}
