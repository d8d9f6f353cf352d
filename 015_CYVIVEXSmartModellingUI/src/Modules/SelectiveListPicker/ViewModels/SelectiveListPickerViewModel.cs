/*
 * Lists the selective lists from SmartModelerObjectService.SelectiveLists in a picker pane. It
 * offers grouping by data type ahead of the base picker's grouping options. Display name, icon and
 * source are the only other things it sets, and the default command is inherited unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Caliburn.Micro;

using CYVIVEX.SmartModelling.UI.Components;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartModelling.UI.Modules.SelectiveListPicker.ViewModels
{
    [Export(typeof(SelectiveListPickerViewModel))]
    public class SelectiveListPickerViewModel : PickerBaseViewModel
    {
        [ImportingConstructor]
        public SelectiveListPickerViewModel(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        public override string DisplayName
        {
            get { return "SelectiveLists"; }
        }

        protected override IEnumerable SourceCollection
        {
            get
            {
                // The base picker reads this collection to fill the pane.
                return SmartModelerObjectService.SelectiveLists;
            }
        }

        public override List<GroupablePropertyViewModel> GroupableProperties
        {
            get
            {
                List<GroupablePropertyViewModel> retVal = new List<GroupablePropertyViewModel>()
                {
                    new GroupablePropertyViewModel ( "SmartModel.DataType", "Data Type")
                };

                // A fresh list is built on each read. If the base yields [A], the result is [Data
                // Type, A], and a null base leaves only the Data Type entry.
                var baseValues = base.GroupableProperties;
                if (baseValues != null )
                {
                    retVal.AddRange(baseValues);
                }
                return retVal;
            }
        }

        public override System.Uri IconSource
        {
            get
            {
                return new System.Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/SelectiveList.png", UriKind.Absolute);
            }
        }
    }
}
