using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.InstancePicker.Views
{
    /// <summary>
    /// The instances of the selected meta class, to drag onto the worksheets.
    /// </summary>
    public partial class InstancePickerView : UserControl
    {
        public InstancePickerView()
        {
            InitializeComponent();
        }
    }
}
