/*
 * Wraps one MetaDefinitionSerializedItem for display and exposes it read-only. The item is set at
 * construction and never replaced in this class.
 */
using Caliburn.Micro;

using CYVIVEX.SmartModelling.UI.ViewModel;

using CYVIVEX.Cloud;
using CYVIVEX.Service;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentView.ViewModels
{
    public class MetaDefinitionViewModel : ViewModelBase
    {
        private MetaDefinitionSerializedItem _metaDef;
        
        public MetaDefinitionViewModel(MetaDefinitionSerializedItem metaDef)
        {
            _metaDef = metaDef;
        }

        public MetaDefinitionSerializedItem MetaDefinition
        {
            get { return _metaDef;  }
        }
    }
}
