/*
 * Defines input and output connector directions and an element contract with a change flag and
 * Refresh.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels
{
    public enum ConnectorDirection
    {
        Input,
        Output
    }

    public interface IElementViewModel
    {
        bool IsChanged { get; set; }

        void Refresh();
    }
}
