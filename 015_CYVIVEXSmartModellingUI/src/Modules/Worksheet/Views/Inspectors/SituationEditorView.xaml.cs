/*
 * WPF user control code-behind whose constructor only builds the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet.Views.Inspectors
{
    public partial class SituationEditorView : UserControl
    {
        public SituationEditorView()
        {
            InitializeComponent();
        }
    }
}
