#region

using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;

#endregion

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{
    /// <summary>
    ///     Provides an abstraction to the <see cref="RootObjectsConnectorViewModel" /> class.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DynamicRootObjectsConnectorViewModel : RootObjectsConnectorViewModel
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="DynamicRootObjectsConnectorViewModel" /> class.
        /// </summary>
        /// <param name="element">The element on which the connector will be created.</param>
        /// <param name="name">The name of the connector.</param>
        public DynamicRootObjectsConnectorViewModel(ElementViewModel element, string name) : base(element, name)
        {
        }
    }
}
