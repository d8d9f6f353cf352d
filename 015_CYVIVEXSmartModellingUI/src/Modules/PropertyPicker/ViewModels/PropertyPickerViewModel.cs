/*
 * A picker view model that lists meta properties under the title "MetaProperties". It puts a Data
 * Type grouping option ahead of the inherited ones, sorts items by name and then by description,
 * and returns false for SetGlobalSelectedObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.Components;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;
namespace CYVIVEX.SmartModelling.UI.Modules.PropertyPicker.ViewModels
{
    [Export(typeof(PropertyPickerViewModel))]
    public class PropertyPickerViewModel : PickerBaseViewModel
    {
        [ImportingConstructor]
        public PropertyPickerViewModel(IEventAggregator eventAggregator)
            : base(eventAggregator, null)
        {
        }

        public override bool SetGlobalSelectedObject { get { return false; } }

        public override string DisplayName { get { return "MetaProperties"; } }
        protected override IEnumerable SourceCollection { get { return SmartModelerObjectService.MetaProperties; } }

        public override List<GroupablePropertyViewModel> GroupableProperties
        {
            get
            {
                // A new list is built on every read, with Data Type first; for base options [A, B]
                // the result is [Data Type, A, B].
                List<GroupablePropertyViewModel> lGroupablePropertyViewModelList = new List<GroupablePropertyViewModel>()
                {
                    new GroupablePropertyViewModel("SmartModel.DataType", "Data Type")
                };
                List<GroupablePropertyViewModel> lResultGroupablePropertyViewModelList = base.GroupableProperties;
                // If the base list is null, only the Data Type option remains.
                if (lResultGroupablePropertyViewModelList != null)
                {
                    lGroupablePropertyViewModelList.AddRange(lResultGroupablePropertyViewModelList);
                }
                return lGroupablePropertyViewModelList;
            }
        }

        public override Uri IconSource { get { return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/MetaProperty.png"); } }

        protected override void OnCollectionViewInitialized(ICollectionView pView)
        {
            // Name is the primary sort key, and Description only orders items whose names are
            // equal. Both are added before the base call, so they are already on the view when the
            // base method runs.
            pView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            pView.SortDescriptions.Add(new SortDescription("Description", ListSortDirection.Ascending));
            base.OnCollectionViewInitialized(pView);
        }
    }
}
