/*
 * Output connector type that adds nothing to its base; each instance element gets one, and
 * relation connections are dragged from it.
 */
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Connectors
{
    /// <summary>
    /// The output an instance's relations start at.
    /// </summary>
    [DataContract(IsReference = true)]
    public class RelationConnectorViewModel : OutputConnectorViewModel
    {
        public RelationConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {
        }
    }
}
