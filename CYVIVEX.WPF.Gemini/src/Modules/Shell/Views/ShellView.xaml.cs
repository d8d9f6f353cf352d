using System.Windows;

namespace CYVIVEX.WPF.Gemini.Modules.Shell.Views
{
    /// <summary>
    /// The main window: the main menu and the toolbars, the documents as tabs, the tool panels beside them.
    /// </summary>
    public partial class ShellView : Window
    {
        public ShellView()
        {
            InitializeComponent();
        }
    }
}
