#region

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Media;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Properties;

#endregion

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{
    /// <summary>
    ///     Provides an abstraction to the <see cref="InputConnectorViewModel" /> class.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ApplicationConnectorViewModel : InputConnectorViewModel
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ApplicationConnectorViewModel" /> class.
        /// </summary>
        /// <param name="element">The element on which the connector will be created.</param>
        /// <param name="name">The name of the connector.</param>
        public ApplicationConnectorViewModel(ElementViewModel element, string name) : base(element, name)
        {
        }

        /// <summary>
        /// Input connectors of this kind are drawn in the inheritance colour taken from the graph
        /// settings.
        /// </summary>
        protected override Color GetColor()
        {
            return Properties.Graphs.Default.InheritanceColor;
        }

        /// <summary>
        /// A new list holding only SMApplication is built on each read, so a caller that changes it
        /// does not change what the connector accepts.
        /// </summary>
        public override List<Type> ElementTypes
        {
            get
            {
                var toReturn = new List<Type>();

                toReturn.Add(typeof (SMApplication));

                return toReturn;
            }
        }
    }
}
