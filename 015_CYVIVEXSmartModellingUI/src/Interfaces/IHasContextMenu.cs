/*
 * Exposes a replaceable bindable collection of context menu view models.
 */
namespace CYVIVEX.SmartModelling.UI.Interfaces
{
    using Caliburn.Micro;
    using CYVIVEX.SmartModelling.UI.Menu;

    public interface IHasContextMenu
    {
        BindableCollection<ContextMenuViewModel> CommandList { get; set; }
    }
}
