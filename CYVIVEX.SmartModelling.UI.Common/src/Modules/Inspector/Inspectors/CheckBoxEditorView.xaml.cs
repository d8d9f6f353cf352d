/*
 * Code-behind of the check box editor view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors
{
    public partial class CheckBoxEditorView : UserControl
    {
        public CheckBoxEditorView()
        {
            InitializeComponent();
        }
    }
}
