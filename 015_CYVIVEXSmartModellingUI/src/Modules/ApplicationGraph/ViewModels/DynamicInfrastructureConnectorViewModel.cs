#region

using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;

#endregion

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{
    /// <summary>
    ///     Provides an abstraction to the <see cref="InfrastructureConnectorViewModel" /> class.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DynamicInfrastructureConnectorViewModel : InfrastructureConnectorViewModel
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="DynamicInfrastructureConnectorViewModel" /> class.
        /// </summary>
        /// <param name="element">The element on which the connector will be created.</param>
        /// <param name="name">The name of the connector.</param>
        public DynamicInfrastructureConnectorViewModel(ElementViewModel element, string name) : base(element, name)
        {
        }
    }
}
