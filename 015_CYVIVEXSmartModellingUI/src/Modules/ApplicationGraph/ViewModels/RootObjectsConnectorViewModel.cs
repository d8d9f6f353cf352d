/*
 * Defines an input connector with the same element types as InfrastructureConnectorViewModel,
 * SMMetaClass and SMQuery. Its colour is read from the RootObjectsColor graph setting instead, so
 * on screen the two connectors differ only by colour.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;
using System.Windows.Media;


namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{
    [DataContract(IsReference = true)]
    public class RootObjectsConnectorViewModel : InputConnectorViewModel
    {

        public RootObjectsConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {

        }

        protected override Color GetColor()
        {
            return Properties.Graphs.Default.RootObjectsColor;
        }

        public override List<Type> ElementTypes
        {
            get
            {
                // Each read returns a new list, so every caller gets its own copy.
                List<Type> types = new List<Type>();
                types.Add(typeof(SMMetaClass));
                types.Add(typeof(SMQuery));                
                return types;
            }
        }
    }
}
