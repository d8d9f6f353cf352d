/*
 * Defines an input connector whose colour comes from the InfrastructureColor graph setting and
 * whose element types are SMMetaClass and SMQuery. DataContract serialisation keeps object
 * references.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using System.Runtime.Serialization;
using System.Windows.Media;
using CYVIVEX.SmartModelling.Common.Models;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{    
    [DataContract(IsReference = true)]
    public class InfrastructureConnectorViewModel : InputConnectorViewModel
    {

        public InfrastructureConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {
        }

        protected override Color GetColor()
        {
            return Properties.Graphs.Default.InfrastructureColor;
        }

        public override List<Type> ElementTypes
        {
            get
            {
                // A new list is built on every read, so a caller can change the list it gets
                // without affecting later reads.
                List<Type> types = new List<Type>();
                types.Add(typeof(SMMetaClass));
                types.Add(typeof(SMQuery));   
                return types;
            }
        }
    }
}
