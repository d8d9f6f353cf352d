using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels
{
    /// <summary>
    /// A connector connections start at; a connection adds itself to it when its From is set.
    /// </summary>
    [DataContract(IsReference = true)]
    public class OutputConnectorViewModel : ConnectorViewModel
    {
        public OutputConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {
        }
    }
}
