/*
 * Soft-deletes one meta property link from a meta class's smart model as an undoable action, and
 * reports the change to the graph. Execute finds the SMMetaClass2MetaProperty link by property
 * name and sets its Deleted flag instead of taking it out of the list. It then queues a change log
 * holding the model's dependency removal and the link's removal, and runs the optional callback.
 * Undo puts the property back at the stored index, clears both Deleted flags and queues the
 * matching additions, and it also reports the property itself as added.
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
    public class DeleteMetaProperty : IUndoableAction
    {
        // Fields
        private GraphViewModel _graph;
        private MetaClassViewModel _metaClass;
        private SMMetaProperty _metaProperty;
        private Action _postAction;
        /// <summary>
        /// Position at which Undo puts the property back; it is handed as is to
        /// AddCopyOfMetaProperty.
        /// </summary>
        private int _index;

        public DeleteMetaProperty(GraphViewModel graph, MetaClassViewModel metaClass, 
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
                return String.Format("Delete MetaProperty {0} from {1}",
                        _metaProperty.Name, _metaClass.Name);
            }
        }

        // Methods
        public void Execute()
        {
            // The match is by name, not by object reference. If no link matches, nothing is
            // flagged or queued, but the callback still runs.
            SMMetaClass2MetaProperty smmc2mp = 
                _metaClass.SmartModel.MetaProperties.Find(mp => mp.MetaProperty.Name == _metaProperty.Name);
            if (smmc2mp != null)
            {
                smmc2mp.Deleted = true;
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
            _metaProperty.Deleted = false;
            // The property is put back before the lookup below, so the search finds the link that
            // this call restores.
            _metaClass.AddCopyOfMetaProperty(_metaProperty, _index);
            SMMetaClass2MetaProperty smmc2mp = 
                _metaClass.SmartModel.MetaProperties.Find(mp => mp.MetaProperty.Name == _metaProperty.Name);
            smmc2mp.Deleted = false;
            // This log has three entries where Execute has two: the property object is reported as
            // added as well as the link.
            SmartModelChangeLog changes = new SmartModelChangeLog(true)
            {
                new SmartModelChange(this._metaClass.SmartModel, DependencyAdded.Instance),
                new SmartModelChange(smmc2mp, Added.Instance),
                new SmartModelChange(smmc2mp.MetaProperty, Added.Instance)
            };
            _graph.QueueChanges(changes, true);
            if (_postAction != null)
            {
                _postAction();
            }
        }
    }
}
