/*
 * Undoable action that exempts a meta class's smart model from a classification and queues the
 * resulting change log on the graph. Execute asks the model for the changes. When none come back,
 * nothing is queued and undoNecessary is cleared, so a later Undo does nothing. Undo applies the
 * inverse call, ImplementClassification, and queues its changes only if there are any.
 */
using System;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Actions
{
    public class ExemptClassification : IUndoableAction
    {
        private GraphViewModel _graph;
        private MetaClassViewModel _metaClass;
        private SMClassification _classification;
        private Action _postAction;
        /// <summary>
        /// Starts true. Execute sets it false when exempting produced no changes, and nothing sets
        /// it back, so from then on Undo does nothing for this instance.
        /// </summary>
        private bool undoNecessary = true;

        public ExemptClassification(GraphViewModel graph, MetaClassViewModel metaClass,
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
                return String.Format("Exempt Classification {0} on {1}",
                    _classification.Name, _metaClass.Name);
            }
        }

        public void Execute()
        {
            // If the classification or the model is null, no change is made and the callback is
            // not run either.
            if (_classification != null && _metaClass?.SmartModel != null)
            {
                var changes = _metaClass.SmartModel.ExemptClassification(_classification);
                if (changes.Count == 0)
                    undoNecessary = false;
                else this._graph.QueueChanges(changes, true);
                // The callback runs whether or not changes were queued, but only inside the null
                // guard.
                if (_postAction != null) _postAction();
            }
        }

        public void Undo()
        {
            if (undoNecessary)
            {
                if (_classification != null && _metaClass?.SmartModel != null)
                {
                    // Implementing the classification reverses the exemption done in Execute.
                    var changes = _metaClass.SmartModel.ImplementClassification(_classification);
                    if (changes.Count > 0) this._graph.QueueChanges(changes, true);
                    if (_postAction != null) _postAction();
                }
            }
        }
    }
}
