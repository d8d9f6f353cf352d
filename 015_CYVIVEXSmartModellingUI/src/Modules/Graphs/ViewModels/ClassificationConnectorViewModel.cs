using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels
{
    /// <summary>
    /// The input classifications are connected to. Several classifications may share it, so its
    /// connections are not exclusive (see ConnectionViewModel.IsExclusiveInputConnection).
    /// </summary>
    [DataContract(IsReference = true)]
    public class ClassificationConnectorViewModel : InputConnectorViewModel
    {
        public ClassificationConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {
        }

        public override List<Type> ElementTypes
        {
            get { return new List<Type> { typeof(SMClassification) }; }
        }
    }
}
