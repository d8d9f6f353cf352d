using System.Linq;
using System.Runtime.Serialization;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    /// <summary>
    /// A selective list (the values a meta property may take) with its items, as the meta property
    /// inspector edits it.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SelectiveListViewModel : SmartModelViewModel
    {
        public new SMSelectiveList SmartModel
        {
            get { return base.SmartModel as SMSelectiveList; }
            set { base.SmartModel = value; }
        }

        /// <summary>
        /// The property type of the list's values.
        /// </summary>
        public SMPropertyTypes PropertyType
        {
            get { return SmartModel?.DataType; }
        }

        public BindableCollection<SelectiveItemViewModel> SelectiveItems
        {
            get
            {
                var items = new BindableCollection<SelectiveItemViewModel>();
                if (SmartModel != null)
                    items.AddRange(SmartModel.SelectiveItems.ThreadsafeCopy().Select(i => new SelectiveItemViewModel { SmartModel = i }));
                return items;
            }
        }

        /// <summary>
        /// Puts the item into the list.
        /// </summary>
        public void AddSelectiveItem(SMSelectiveItem item)
        {
            if (SmartModel == null || item == null)
                return;
            item.SelectiveList = SmartModel;
            SmartModel.SelectiveItems.Add(item);
            NotifyOfPropertyChange(() => SelectiveItems);
        }
    }

    /// <summary>
    /// One item of a selective list: its name, description and value.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SelectiveItemViewModel : SmartModelViewModel
    {
        public new SMSelectiveItem SmartModel
        {
            get { return base.SmartModel as SMSelectiveItem; }
            set { base.SmartModel = value; }
        }

        public object Value
        {
            get { return SmartModel?.Value; }
            set
            {
                if (SmartModel == null)
                    return;
                SmartModel.Value = value;
                FireChanged(() => Value);
            }
        }
    }
}
