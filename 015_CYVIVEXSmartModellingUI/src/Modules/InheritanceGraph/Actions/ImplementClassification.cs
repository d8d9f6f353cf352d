/*
 * Undoable action that makes a meta class's smart model implement a classification and queues the
 * resulting change log on the graph. Execute asks the model for the changes. An empty result
 * queues nothing and clears undoNecessary, so the action then counts as a no-op and Undo skips its
 * work. Undo calls ExemptClassification, the inverse, and queues its log only when the log is not
 * empty.
 */
using System;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Actions
{
    public class ImplementClassification : IUndoableAction
    {
        private GraphViewModel _graph;
        private MetaClassViewModel _metaClass;
        private SMClassification _classification;
        private Action _postAction;
        /// <summary>
        /// Cleared only by Execute when implementing gave no changes, and never set back to true on
        /// this instance.
        /// </summary>
        private bool undoNecessary = true;

        public ImplementClassification(GraphViewModel graph, MetaClassViewModel metaClass,
            SMClassification classification, Action postAction)
        {
            this._graph = graph;
            this._metaClass = metaClass;
            this._classification = classification;
            this._postAction = postAction;
        }

        public string Name
        {
            get
            {
                return String.Format("Implement Classification {0} on {1}",
                    _classification.Name, _metaClass.Name);
            }
        }

        public void Execute()
        {
            // A null classification or a model-less meta class skips the change and the callback
            // alike.
            if (_classification != null && _metaClass?.SmartModel != null)
            {
                var changes = _metaClass.SmartModel.ImplementClassification(_classification);
                if (changes.Count == 0)
                    undoNecessary = false;
                else _graph.QueueChanges(changes, true);
                // Runs after queuing, and also when the log was empty.
                if (_postAction != null) _postAction();
            }
        }

        public void Undo()
        {
            if (undoNecessary)
            {
                if (_classification != null && _metaClass?.SmartModel != null)
                {
                    // Exempting reverses the implementation done in Execute.
                    var changes = _metaClass.SmartModel.ExemptClassification(_classification);
                    if (changes.Count > 0) this._graph.QueueChanges(changes, true);
                    if (_postAction != null) _postAction();
                }
            }
        }
    }
}
