/*
 * Wraps one SMProperty of an instance for display and keeps the instance as Owner. Both are
 * serialized as data members, and the shown text comes from the property model.
 */
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    /// <summary>
    /// One property of an instance, as the instance lists it.
    /// </summary>
    [DataContract(IsReference = true)]
    public class PropertyViewModel : ViewModelBase
    {
        public PropertyViewModel(SMProperty property, InstanceViewModel owner)
        {
            SmartModel = property;
            Owner = owner;
        }

        [DataMember]
        public SMProperty SmartModel { get; private set; }

        [DataMember]
        public InstanceViewModel Owner { get; private set; }

        public override string DisplayText
        {
            // Null when there is no property model.
            get { return SmartModel?.DisplayText; }
        }
    }
}
