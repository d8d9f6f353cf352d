using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Connectors
{
    /// <summary>
    /// A reverse relation input added for one relation while the graph is built.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DynamicReverseRelationConnectorViewModel : ReverseRelationConnectorViewModel
    {
        public DynamicReverseRelationConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {
        }
    }
}
