using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Output
{
    /// <summary>
    /// Shows the output's text, scrolled to its last line.
    /// </summary>
    public partial class OutputView : UserControl
    {
        public OutputView()
        {
            InitializeComponent();
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ((TextBox)sender).ScrollToEnd();
        }
    }
}
