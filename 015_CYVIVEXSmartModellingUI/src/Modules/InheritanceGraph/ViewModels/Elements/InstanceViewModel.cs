/*
 * Wraps one SMInstance for a list of instances. The owning class or query is held as
 * ParentViewModel, and the property rows are rebuilt from the model whenever they are read.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    /// <summary>
    /// An instance of a meta class (listed by its class or query) with its property values.
    /// </summary>
    [DataContract(IsReference = true)]
    public class InstanceViewModel : SmartModelViewModel, IInstanceViewModel
    {
        /// <summary>
        /// Instances are listed rather than placed, so the position given to the base is always 0,
        /// 0.
        /// </summary>
        public InstanceViewModel(Source source, IInstancesViewModel parent, SMInstance instance, WorksheetViewModel worksheet)
            : base(source, worksheet, 0, 0)
        {
            ParentViewModel = parent;
            SmartModel = instance;
        }

        public IInstancesViewModel ParentViewModel { get; set; }

        public new SMInstance SmartModel
        {
            get { return base.SmartModel as SMInstance; }
            set { base.SmartModel = value; }
        }

        public BindableCollection<PropertyViewModel> Properties
        {
            get
            {
                // Each read builds a new collection of new PropertyViewModel objects; with no
                // model the collection is empty.
                var result = new BindableCollection<PropertyViewModel>();
                if (SmartModel != null)
                    result.AddRange(SmartModel.Properties.ThreadsafeCopy().Select(p => new PropertyViewModel(p, this)));
                return result;
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            // Properties has no backing field, so bindings only pick up model changes through this
            // notification.
            NotifyOfPropertyChange(() => Properties);
        }

        public override string TypeDescription
        {
            get { return "Instance"; }
        }
    }
}
