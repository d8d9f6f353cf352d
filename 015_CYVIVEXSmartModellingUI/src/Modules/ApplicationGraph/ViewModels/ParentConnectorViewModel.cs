/*
 * Defines an input connector that is drawn in the InheritanceColor graph setting and whose element
 * types are SMContext and SMScopedMetaClass. The constructor passes the owning element and the
 * name straight to InputConnectorViewModel, and the DataContract attribute keeps object references
 * when the connector is serialised.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;


namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{    
    [DataContract(IsReference = true)]
    public class ParentConnectorViewModel : InputConnectorViewModel
    {
        public ParentConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {
        }

        
        protected override System.Windows.Media.Color GetColor()
        {            
            return Properties.Graphs.Default.InheritanceColor;
        }

        public override List<Type> ElementTypes
        {
            get
            {
                // The list is built fresh on each read, so no two callers share the same two-entry
                // list.
                List<Type> types = new List<Type>();
                types.Add(typeof(SMContext));
                types.Add(typeof(SMScopedMetaClass));
                return types;
            }
        }
    }
}
