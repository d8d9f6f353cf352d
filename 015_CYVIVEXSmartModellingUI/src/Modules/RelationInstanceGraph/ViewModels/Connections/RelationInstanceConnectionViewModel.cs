/*
 * Connection view model for one relation instance drawn between two instances. It joins an output
 * connector to an input connector and holds the SMRelationInstance, the SMRelation it is of, and
 * the parent and child meta classes. Setting the relation or either meta class goes through
 * OnChanged. OnChanged raises the property change and, when an instance is held, reports a
 * PropertyValueSet change to the worksheet of the element at the From end. LoadDetails completes
 * at once.
 */
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Connections
{
    /// <summary>
    /// A relation instance between two instances: the relation it is of and the classes its ends
    /// are taken as (parent and child). Changes are reported to the source instance's worksheet.
    /// </summary>
    [DataContract(IsReference = true)]
    public class RelationInstanceConnectionViewModel : ConnectionViewModel, ISmartModelViewModel
    {
        /// <summary>
        /// Backing fields written only by their property setters, so every change to them passes
        /// through OnChanged.
        /// </summary>
        private SMRelation _relation;
        private SMMetaClass _parentMetaClass;
        private SMMetaClass _childMetaClass;

        public RelationInstanceConnectionViewModel(OutputConnectorViewModel from, InputConnectorViewModel to, SMRelationInstance relationInstance)
            : base(from, to)
        {
            // Set through the auto-property, not OnChanged, so constructing a connection reports
            // nothing to the worksheet.
            SmartModel = relationInstance;
        }

        [DataMember]
        public SMRelationInstance SmartModel { get; set; }

        /// <summary>
        /// Explicit interface member returning the same relation instance, typed as the SMObject
        /// the shared view-model interface expects.
        /// </summary>
        SMObject ISmartModelViewModel.SmartModel
        {
            get { return SmartModel; }
        }

        public Pickers.Source Source
        {
            // Taken from the element at the From end; a missing From, or an element that is not a
            // SmartModelViewModel, gives UNKNOWN.
            get { return (From?.Element as SmartModelViewModel)?.Source ?? Pickers.Source.UNKNOWN; }
        }

        public override string DisplayText
        {
            // Falls back to the relation's text while no instance is held; null when both are
            // null.
            get { return SmartModel?.DisplayText ?? Relation?.DisplayText; }
        }

        [DataMember]
        public SMRelation Relation
        {
            get { return _relation; }
            set
            {
                _relation = value;
                OnChanged(() => Relation);
            }
        }

        [DataMember]
        public SMMetaClass ParentMetaClass
        {
            get { return _parentMetaClass; }
            set
            {
                _parentMetaClass = value;
                OnChanged(() => ParentMetaClass);
            }
        }

        [DataMember]
        public SMMetaClass ChildMetaClass
        {
            get { return _childMetaClass; }
            set
            {
                _childMetaClass = value;
                OnChanged(() => ChildMetaClass);
            }
        }

        /// <summary>
        /// Raises the property change first, then reports to the worksheet only if an instance is
        /// held; a connection with no From, element or worksheet just raises the event.
        /// </summary>
        private void OnChanged<T>(System.Linq.Expressions.Expression<System.Func<T>> property)
        {
            RaisePropertyChanged(property);
            if (SmartModel != null)
                From?.Element?.Worksheet?.OnSmartModelChanged(SmartModel, PropertyValueSet.Instance);
        }

        /// <summary>
        /// A relation instance has no details of its own to load.
        /// </summary>
        public System.Threading.Tasks.Task LoadDetails(System.Action<ISmartModelViewModel, CYVIVEX.SmartModelling.Common.SmartModels.SmartModelChangeLog, System.Threading.CancellationToken?> postLoadAction, System.Threading.CancellationToken? cancelToken, bool loadExtendedDetails = false, bool forceLoad = false)
        {
            // The callback gets this connection and a new change log, and the returned task has
            // already completed with 0.
            postLoadAction?.Invoke(this, new CYVIVEX.SmartModelling.Common.SmartModels.SmartModelChangeLog(true), cancelToken);
            return System.Threading.Tasks.Task.FromResult(0);
        }
    }
}
