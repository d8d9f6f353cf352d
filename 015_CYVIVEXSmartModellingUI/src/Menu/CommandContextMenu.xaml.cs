using System.Windows.Controls;

namespace CYVIVEX.SmartModelling.UI.Menu
{
    /// <summary>
    /// The context menu of a view whose view model has a context menu (IHasContextMenu).
    /// </summary>
    public partial class CommandContextMenu : ContextMenu
    {
        public CommandContextMenu()
        {
            InitializeComponent();
        }
    }
}
