/*
 * Undoable action that takes a scoped meta property off a scoped meta class's smart model and can
 * put it back. Execute and Undo mirror each other. Each first changes the model's ScopedProperties
 * collection. It then walks the graph from the meta class with the supplied post-action callback.
 * Finally it queues a change log naming both the meta class model and the property.
 */
using System;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;
using System.Windows;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;
using ElementViewModel = CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels.ElementViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Actions
{
    public class RemoveScopedMetaProperty : IUndoableAction
    {
        private GraphViewModel _graph;
        private ScopedMetaClassViewModel _metaClass;
        private SMScopedMetaProperty _scopedMetaProperty;
        private Action<ElementViewModel, ElementViewModel, int> _postAction;
        private int _index;

        /// <summary>
        /// Stores the graph, the owning meta class view model, the property being removed, an index
        /// and a callback that TraverseGraphRecursively runs while walking from the meta class.
        /// </summary>
        public RemoveScopedMetaProperty(GraphViewModel graph, ScopedMetaClassViewModel metaClass, SMScopedMetaProperty scopedMetaProperty, int index, Action<ElementViewModel, ElementViewModel, int> postAction)
        {
            _graph = graph;
            _metaClass = metaClass;
            _scopedMetaProperty = scopedMetaProperty;
            _postAction = postAction;
            _index = index;
        }

        public String Name => $"Unscope MetaProperty {_scopedMetaProperty.Name} from {_metaClass.Name}";

        public void Execute()
        {
            // The removal must happen before the traversal so the callback sees the model without
            // the property.
            _metaClass.SmartModel.ScopedProperties.Remove(_scopedMetaProperty);
            _graph.TraverseGraphRecursively(_metaClass, _postAction, null);
            var changeLog = new SmartModelChangeLog(true)
                                {
                                    new SmartModelChange(_metaClass.SmartModel, DependencyRemoved.Instance),
                                    new SmartModelChange(_scopedMetaProperty, SmartModelling.Common.SmartModels.Delta.Removed.Instance)
                                };
            // The change log pairs a dependency change on the owning model with a removal of the
            // property itself, so both objects are reported.
            _graph.QueueChanges(changeLog, true, true);
        }

        public void Undo()
        {
            // The Contains check keeps Undo from adding a second copy when the property is already
            // in the collection. The property is appended and not reinserted at any position.
            if (!_metaClass.SmartModel.ScopedProperties.Contains(_scopedMetaProperty))
                _metaClass.SmartModel.ScopedProperties.Add(_scopedMetaProperty);
            _graph.TraverseGraphRecursively(_metaClass, _postAction, null);
            // Reports the inverse of Execute: a dependency added on the owning model and the
            // property as added.
            var changeLog = new SmartModelChangeLog(true)
                                {
                                    new SmartModelChange(_metaClass.SmartModel, DependencyAdded.Instance),
                                    new SmartModelChange(_scopedMetaProperty, SmartModelling.Common.SmartModels.Delta.Added.Instance)
                                };
            _graph.QueueChanges(changeLog, true, true);
        }
    }
}
