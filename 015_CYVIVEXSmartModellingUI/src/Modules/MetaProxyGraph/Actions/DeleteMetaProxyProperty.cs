/*
 * Undoable action that marks a meta proxy property as deleted instead of taking it out of the
 * proxy's list. Execute finds the stored property by UBIKID, sets its Deleted flag and queues a
 * dependency-removed and removed change pair. Undo clears the flag on the held property, inserts a
 * copy at the saved index through the view model, clears the flag on the stored match and queues
 * the added pair. Both methods run the post action whether or not a match was found.
 */
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;
using System;


using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.Actions
{
    public class DeleteMetaProxyProperty : IUndoableAction
    {
        GraphViewModel _graph;
        MetaProxyViewModel _metaProxy;
        SMMetaProxyProperty _property;
        Action _postAction;
        int _index;

        public DeleteMetaProxyProperty(GraphViewModel graph,  MetaProxyViewModel metaProxy, SMMetaProxyProperty metaProperty,  int index, Action postAction)
        {
            _graph           = graph;
            _metaProxy       = metaProxy;
            _property        = metaProperty;
            _index           = index;
            _postAction     = postAction;
        }

        public string Name
        {
            get
            {
                return $"Delete MetaProxyProperty {_property.Name} from {_metaProxy.Name}";
            }
        }

        public void Execute()
        {
            SMMetaProxyProperty metaprop = _metaProxy.SmartModel.MetaProxyProperties.Find(mp => mp.UBIKID == _property.UBIKID);
            // With no match, nothing is flagged or queued, but the post action below still runs.
            if (metaprop != null)
            {
              metaprop.Deleted = true;
              SmartModelChangeLog Log = new SmartModelChangeLog(true) {
               new SmartModelChange(_metaProxy.SmartModel, DependencyRemoved.Instance),
                new SmartModelChange(metaprop, Removed.Instance)
             };

             _graph.QueueChanges(Log, true, true);
            }

            _postAction?.Invoke();
        }

        public void Undo()
        {
            // The flag is cleared first, so the copy is taken from a property that is not marked
            // deleted.
            _property.Deleted = false;
            _metaProxy.AddCopyOfMetaProxyProperty(_property, _index);
            SMMetaProxyProperty metaprop = _metaProxy.SmartModel.MetaProxyProperties.Find(mp => mp.UBIKID == _property.UBIKID);
            if (metaprop != null)
            {
              // Cleared again on the stored match, because the lookup may return an object other
              // than _property.
              metaprop.Deleted = false;
              SmartModelChangeLog Log = new SmartModelChangeLog(true) {
               new SmartModelChange(_metaProxy.SmartModel, DependencyAdded.Instance),
                new SmartModelChange(metaprop, Added.Instance)
             };

             _graph.QueueChanges(Log, true, true);
            }

            _postAction?.Invoke();
        }
    }
}
