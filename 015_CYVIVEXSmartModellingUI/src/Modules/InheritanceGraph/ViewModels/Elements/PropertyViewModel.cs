using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    /// <summary>
    /// One property value of an instance; a changed value is reported to the instance's
    /// worksheet.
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

        public string Name
        {
            get { return SmartModel?.MetaProperty?.Name ?? SmartModel?.Name; }
        }

        public object Value
        {
            get { return SmartModel?.Value; }
            set
            {
                if (SmartModel == null)
                    return;
                SmartModel.Value = value;
                RaisePropertyChanged(() => Value);
                Owner?.Worksheet?.OnSmartModelChanged(SmartModel, PropertyValueSet.Instance);
            }
        }

        public override string DisplayText
        {
            get { return Name; }
        }
    }
}
