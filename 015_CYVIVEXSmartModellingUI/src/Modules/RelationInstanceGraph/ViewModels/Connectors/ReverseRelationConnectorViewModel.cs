using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Connectors
{
    /// <summary>
    /// The input the relations pointing at an instance end at; several may end there.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ReverseRelationConnectorViewModel : InputConnectorViewModel
    {
        public ReverseRelationConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {
        }

        public override List<Type> ElementTypes
        {
            get { return new List<Type> { typeof(SMInstance) }; }
        }
    }
}
