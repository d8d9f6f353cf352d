/*
 * Lists the instances held by the object service, using the object selected elsewhere in the UI as
 * its context. It listens for selection events. Each event sets or clears a refresh flag and, if
 * this tool is the selected one, re-reads the context from the UI service. Items can be grouped by
 * data type as well as by the base picker's groupings, and are sorted by name and then
 * description.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;

using Caliburn.Micro;
using System.ComponentModel.Composition;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.SmartModelling.UI.Events;
using CYVIVEX.SmartModelling.UI.Components;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.InstancePicker.ViewModels
{
    /// <summary>
    /// Exported through MEF under its own type, so the open command handler can resolve it from the
    /// IoC container.
    /// </summary>
    [Export(typeof(InstancePickerViewModel))]
    public class InstancePickerViewModel : PickerBaseViewModel,
        IHandle<SelectionEvent>
    {

        #region Constructors
        #endregion

        #region META - DATA
        public override string DisplayName { get { return "Instances of"; } }

        protected override IEnumerable SourceCollection
        {
            get { return SmartModelerObjectService.Instances; }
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
                return new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Content.png");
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
            // Only a selected object that implements IInstancesViewModel becomes the context. Any
            // other selection, including null, keeps the previous context, and the base refresh
            // still runs.
            if (SmartModelerUIService.SelectedObject is IInstancesViewModel)
                Context = SmartModelerUIService.SelectedObject as IInstancesViewModel;

            base.RefreshContext();
        }
    }
}
