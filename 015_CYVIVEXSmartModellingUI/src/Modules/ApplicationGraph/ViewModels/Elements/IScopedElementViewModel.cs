/*
 * A graph element view model that also carries a settable IScopable object.
 */
namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements
{
    using CYVIVEX.SmartModelling.Common;
    using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;

    public interface IScopedElementViewModel : IElementViewModel
    {
        IScopable ScopedObject { get; set; }
    }
}
