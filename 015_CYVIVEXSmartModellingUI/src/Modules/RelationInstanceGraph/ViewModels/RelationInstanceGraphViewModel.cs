/*
 * Graph worksheet of instances and the relation instances between them. CreateViewModel turns
 * plain instances into RelationalInstanceViewModel elements. Dropping an instance's picker item
 * adds an element at the drop point. Starting a connection drag creates a
 * RelationInstanceConnectionViewModel with a new relation instance. Dependencies are never
 * resolved automatically, and auto-arrange lays elements out in a fixed grid.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Connections;
using CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartModelling.UI.Modules.RelationInstanceGraph.ViewModels
{
    /// <summary>
    /// A graph of instances and the relation instances between them.
    /// </summary>
    [DataContract(IsReference = true)]
    [Export(typeof(RelationInstanceGraphViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RelationInstanceGraphViewModel : GraphViewModel, IDropable
    {
        /// <summary>
        /// Parameterless for the MEF export; with the NonShared policy each import gets its own
        /// graph.
        /// </summary>
        public RelationInstanceGraphViewModel()
            : base(null)
        {
        }

        protected override string DefaultName => "RelationInstances";

        protected override ElementViewModel CreateViewModel(SMObject model, Source source)
        {
            var instance = model as SMInstance;
            // Relation instances are refused here because they are held by connections; any other
            // model, or null, also yields null.
            return instance != null && !(instance is SMRelationInstance) ? new RelationalInstanceViewModel(source, instance, this) : null;
        }

        /// <summary>
        /// Instances have no dependencies the graph shows by itself; relations are drawn by the
        /// user.
        /// </summary>
        public override void ResolveAndShowDependencies(ElementViewModel element, CancellationToken? cancelToken)
        {
            // Only honours cancellation; no dependencies are added.
            cancelToken?.ThrowIfCancellationRequested();
        }

        public override ConnectionViewModel GetConnectionInstance(OutputConnectorViewModel from)
        {
            // Created under ConnectionLock with no To end; each call makes a relation instance
            // with a new UBIKID.
            lock (ConnectionLock)
                return new RelationInstanceConnectionViewModel(from, null, new SMRelationInstance { UBIKID = Guid.NewGuid() });
        }

        public override Task<bool> ImportSituation()
        {
            // Without an import file name nothing is read and the result is false.
            if (ImportFileName == null)
                return Task.FromResult(false);
            DeSerializeDC(ImportFileName);
            // Cleared so a later call returns false until a new name is set.
            ImportFileName = null;
            return Task.FromResult(true);
        }

        /// <summary>
        /// The instances line up in rows of five.
        /// </summary>
        protected override void InternalAutoArrange()
        {
            // Works on a copy of the elements list.
            var elements = ThreadSafeElementsCopy;
            for (int i = 0; i < elements.Count; i++)
            {
                // Five columns 300 apart and rows 200 apart; element 7, for example, goes to X =
                // 600, Y = 200.
                elements[i].X = (i % 5) * 300;
                elements[i].Y = (i / 5) * 200;
            }
        }

        #region drag and drop

        public Type DataType => typeof(IDragable);

        public string DataFormat => null;

        public bool PostCheckData(object data)
        {
            // Accepts only picker items whose model is an SMInstance; a relation instance passes
            // this check, but in Drop CreateViewModel returns null for it, so nothing is added.
            return (data as PickerItemViewModel)?.SmartModel is SMInstance;
        }

        public void TargetLeft()
        {
        }

        /// <summary>
        /// A picker item of an instance becomes an element of a copy of its instance at the drop
        /// position.
        /// </summary>
        public void Drop(object sender, object data, int index = -1, double x = 0.0, double y = 0.0)
        {
            var pickerItem = data as PickerItemViewModel;
            // The element is built from the model's Clone() result and keeps the picker item's
            // source; unsuitable or missing data gives null.
            var element = pickerItem?.SmartModel != null ? CreateViewModel(pickerItem.SmartModel.Clone(), pickerItem.Source) : null;
            if (element == null)
                return;
            element.X = x;
            element.Y = y;
            OnElementDropped(element, true);
        }

        #endregion
    }
}
