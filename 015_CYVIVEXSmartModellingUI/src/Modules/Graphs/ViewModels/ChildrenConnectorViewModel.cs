using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels
{
    /// <summary>
    /// The output an element's children (contexts, scopes, query results, derived classes) hang
    /// off.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ChildrenConnectorViewModel : OutputConnectorViewModel
    {
        public ChildrenConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {
        }
    }
}
