using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Modules.Progress
{
    /// <summary>
    /// Shows whether the studio is busy and with which tasks.
    /// </summary>
    public partial class ProgressView : UserControl
    {
        public ProgressView()
        {
            InitializeComponent();
        }
    }
}
