/*
 * Lists the relations held by the object service in a picker whose context follows what the user
 * selects in graph views. Selection events set or clear a refresh flag and, while this tool is the
 * selected one, update the context. Only five element and connection view model types are accepted
 * as context. The picker adds a data type grouping ahead of the base picker's groupings and sorts
 * items by name and then description.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;

using Caliburn.Micro;
using System.ComponentModel.Composition;
using CYVIVEX.SmartModelling.UI.Events;
using CYVIVEX.SmartModelling.UI.Components;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Connections;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationPicker.ViewModels
{
    [Export( typeof(RelationPickerViewModel))]
    public class RelationPickerViewModel : PickerBaseViewModel,
        IHandle<SelectionEvent>
    {

        #region Constructors
        /// <summary>
        /// MEF builds the export through this constructor. It hands the picker base the event
        /// aggregator and passes null for the external commands.
        /// </summary>
        [ImportingConstructor]
        public RelationPickerViewModel(IEventAggregator eventAggregator)
            : base(eventAggregator, null)
        {

        }
        #endregion

        #region META - DATA
        public override string DisplayName { get { return "Relations for"; } }

        protected override IEnumerable SourceCollection
        {
            get { return SmartModelerObjectService.Relations; }
        }


        public override List<GroupablePropertyViewModel> GroupableProperties
        {
            get
            {
                // The data type grouping comes first in the list, and any base groupings follow. A
                // null base list leaves only this one entry.
                List<GroupablePropertyViewModel> groupableProperties = new List<GroupablePropertyViewModel> { new GroupablePropertyViewModel("SmartModel.DataType", "Data Type") };
                List<GroupablePropertyViewModel> list = base.GroupableProperties;
                if (list != null)
                    groupableProperties.AddRange(list);
                return groupableProperties;
            }
        }

        public override Uri IconSource
        {
            get
            {
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Relation.png");
            }
        }
        #endregion

        #region Methods
        protected override void OnCollectionViewInitialized(ICollectionView view)
        {
            view.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription("Description", ListSortDirection.Ascending));

            base.OnCollectionViewInitialized(view);
        }

        #endregion

        #region Event Handling

        public void Handle(SelectionEvent message)
        {
            // A null selection clears the refresh flag, and any other selection sets it.
            NeedsViewRefresh = (message.Selection != null);

            // While this tool is not the selected one, only the flag changes and the context stays
            // as it was.
            if (this.IsSelected)
            {
                RefreshContext();
            }
        }

        // Caliburn.Micro 4+ delivers events through HandleAsync.
        System.Threading.Tasks.Task IHandle<SelectionEvent>.HandleAsync(SelectionEvent message, System.Threading.CancellationToken cancellationToken)
        {
            Handle(message);
            return System.Threading.Tasks.Task.CompletedTask;
        }
        #endregion

        public override void RefreshContext()
        {
            // The selection becomes the context only when it is one of these five types. Any other
            // selection, including null, keeps the previous context, and the base refresh still
            // runs.
            if (SmartModelerUIService.SelectedObject is RelationalInstanceViewModel
                || SmartModelerUIService.SelectedObject is RelationInstanceConnectionViewModel
                || SmartModelerUIService.SelectedObject is ScopeConnectionViewModel
                || SmartModelerUIService.SelectedObject is ScopedMetaClassViewModel
                || SmartModelerUIService.SelectedObject is MetaClassViewModel)
                Context = SmartModelerUIService.SelectedObject as ISmartModelViewModel;

            base.RefreshContext();
        }

    }
}
