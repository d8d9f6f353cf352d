/*
 * Code-behind of the enum editor view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors
{
    public partial class EnumEditorView : UserControl
    {
        public EnumEditorView()
        {
            InitializeComponent();
        }
    }
}
