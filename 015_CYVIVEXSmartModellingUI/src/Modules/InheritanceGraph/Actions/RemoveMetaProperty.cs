/*
 * Removes one meta property link from a meta class's smart model as an undoable action, and tells
 * the graph about the removal. Execute finds the SMMetaClass2MetaProperty link by property name
 * and takes it out of the MetaProperties list outright. It then queues the dependency removal and
 * the link removal, and runs the optional callback. Undo puts the property back at the stored
 * index through AddCopyOfMetaProperty, looks the link up again and queues the dependency and link
 * additions.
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
    public class RemoveMetaProperty : IUndoableAction
    {
        // Fields
        private GraphViewModel _graph;
        private MetaClassViewModel _metaClass;
        private SMMetaProperty _metaProperty;
        private Action _postAction;
        /// <summary>
        /// Position passed to AddCopyOfMetaProperty on Undo, so the property goes back where it
        /// was.
        /// </summary>
        private int _index;

        public RemoveMetaProperty(GraphViewModel graph, MetaClassViewModel metaClass, 
            SMMetaProperty metaProperty, int index, Action postAction)
        {
            this._graph = graph;
            this._metaClass = metaClass;
            this._metaProperty = metaProperty;
            this._index = index;
            this._postAction = postAction;
        }

        // Properties
        public string Name
        {
            get
            {
                return String.Format("Remove MetaProperty {0} from {1}",
                        _metaProperty.Name, _metaClass.Name);
            }
        }

        // Methods
        public void Execute()
        {
            // Matched by name, not by reference. With no match, the list is left unchanged and
            // nothing is queued, but the callback still runs.
            SMMetaClass2MetaProperty smmc2mp = 
                _metaClass.SmartModel.MetaProperties.Find(mp => mp.MetaProperty.Name == _metaProperty.Name);
            if (smmc2mp != null)
            {
                // The link is taken out of the list, where DeleteMetaProperty only sets Deleted on
                // it. The removed link object is still what the change log below refers to.
                _metaClass.SmartModel.MetaProperties.Remove(smmc2mp);
                SmartModelChangeLog changes = new SmartModelChangeLog(true)
                {
                    new SmartModelChange(this._metaClass.SmartModel, DependencyRemoved.Instance),
                    new SmartModelChange(smmc2mp, Removed.Instance)
                };
                _graph.QueueChanges(changes, true);
            }
            if (_postAction != null)
            {
                _postAction();
            }
        }


        public void Undo()
        {
            // The copy is added first so that the lookup that follows can find its link. If that
            // lookup fails, no change is queued but the callback still runs.
            _metaClass.AddCopyOfMetaProperty(_metaProperty, _index);
            SMMetaClass2MetaProperty smmc2mp = 
                _metaClass.SmartModel.MetaProperties.Find(mp => mp.MetaProperty.Name == _metaProperty.Name);
            if (smmc2mp != null)
            {
                // Only the dependency and the link are reported. Unlike DeleteMetaProperty.Undo,
                // the property itself is not reported as added.
                SmartModelChangeLog changes = new SmartModelChangeLog(true)
                {
                    new SmartModelChange(this._metaClass.SmartModel, DependencyAdded.Instance),
                    new SmartModelChange(smmc2mp, Added.Instance)
                };
                _graph.QueueChanges(changes, true);
            }
            if (_postAction != null)
            {
                _postAction();
            }
        }
    }
}
