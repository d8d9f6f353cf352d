using System.Windows;

namespace CYVIVEX.WPF.Gemini.Modules.Shell.Views
{
    /// <summary>
    /// The main window: the documents as tabs, the tool panels beside them.
    /// </summary>
    public partial class ShellView : Window
    {
        public ShellView()
        {
            InitializeComponent();
        }
    }
}
