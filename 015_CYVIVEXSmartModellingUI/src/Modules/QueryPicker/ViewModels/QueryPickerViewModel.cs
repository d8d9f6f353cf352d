/*
 * Lists the queries from SmartModelerObjectService.Queries in a picker pane. It offers grouping by
 * filter class ahead of any grouping options the base picker provides. The title and icon are
 * fixed, and the default command adds nothing to the base behavior.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Caliburn.Micro;

using CYVIVEX.SmartModelling.UI.Components;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartModelling.UI.Modules.QueryPicker.ViewModels
{
    [Export(typeof(QueryPickerViewModel))]
    public class QueryPickerViewModel : PickerBaseViewModel
    {
        [ImportingConstructor]
        public QueryPickerViewModel(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        public override string DisplayName
        {
            get { return "Queries"; }
        }

        protected override IEnumerable SourceCollection
        {
            get
            {
                return SmartModelerObjectService.Queries;
            }
        }

        public override List<GroupablePropertyViewModel> GroupableProperties
        {
            get
            {
                List<GroupablePropertyViewModel> retVal = new List<GroupablePropertyViewModel>()
                {
                    new GroupablePropertyViewModel ( "SmartModel.FilterClass", "Filter Class")
                };

                // A new list is built on every read. If the base yields [A, B], the result is
                // [Filter Class, A, B], and a null base leaves only the Filter Class entry.
                var baseValues = base.GroupableProperties;
                if (baseValues != null)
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
                return new System.Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Query_v2.png", UriKind.Absolute);
            }
        }

        /// <summary>
        /// This override only defers to the base, so there is no query-specific default action.
        /// </summary>
        public override void ExecuteDefaultCommand()
        {
            base.ExecuteDefaultCommand();
        }
    }
}
