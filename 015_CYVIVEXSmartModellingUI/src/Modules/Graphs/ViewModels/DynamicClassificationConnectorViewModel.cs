using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels
{
    /// <summary>
    /// A classification input added for one classification while dependencies are resolved; it
    /// holds a single connection and is removed again once that connection is gone.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DynamicClassificationConnectorViewModel : ClassificationConnectorViewModel
    {
        public DynamicClassificationConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {
        }
    }
}
