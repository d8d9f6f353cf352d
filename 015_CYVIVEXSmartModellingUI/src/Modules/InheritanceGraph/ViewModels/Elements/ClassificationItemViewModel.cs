using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    /// <summary>
    /// One classification a class implements, as the class element lists it.
    /// </summary>
    public class ClassificationItemViewModel : ViewModelBase
    {
        public ClassificationItemViewModel(SMClassification classification, MetaClassViewModel owner)
        {
            SmartModel = classification;
            Owner = owner;
        }

        public SMClassification SmartModel { get; private set; }

        public MetaClassViewModel Owner { get; private set; }

        public override string DisplayText
        {
            get { return SmartModel?.DisplayText; }
        }

        /// <summary>
        /// Exempts the owning class from the classification.
        /// </summary>
        public void RemoveFromClass()
        {
            Owner.Exempt(SmartModel);
        }
    }
}
