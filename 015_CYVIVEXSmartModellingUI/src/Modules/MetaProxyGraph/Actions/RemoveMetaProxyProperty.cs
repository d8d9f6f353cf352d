/*
 * Undoable action that takes a meta proxy property out of the proxy's list entirely, instead of
 * setting a Deleted flag. Execute removes the entry that matches _property's UBIKID and queues a
 * dependency-removed and removed pair. Undo adds a copy back through the smart model, then looks
 * it up by UBIKID to queue the added pair. The post action runs in both methods even when no match
 * is found.
 */
using System;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.Actions
{
    public class RemoveMetaProxyProperty : IUndoableAction
    {
        GraphViewModel _graph;
        MetaProxyViewModel _metaProxy;
        SMMetaProxyProperty _property;
        Action _postAction;
        int _index;

        public RemoveMetaProxyProperty(GraphViewModel graph,  MetaProxyViewModel metaProxy, SMMetaProxyProperty property,int index, Action postAction)
        {
            _graph = graph;
            _metaProxy = metaProxy;
            _property = property;
            _index = index;
            _postAction = postAction;
        }

        public string Name
        {
            get
            {
                return $"Remove MetaProxyProperty {_property.Name} from {_metaProxy.Name}";
            }
        }

        public void Execute()
        {
            SMMetaProxyProperty metaprop = _metaProxy.SmartModel.MetaProxyProperties.Find(mp => mp.UBIKID == _property.UBIKID);
            // A missing match skips both the removal and the change log.
            if (metaprop != null)
            {
               _metaProxy.SmartModel.MetaProxyProperties.Remove(metaprop);
               SmartModelChangeLog Log = new SmartModelChangeLog(true) {
                new SmartModelChange(_metaProxy.SmartModel, DependencyRemoved.Instance),
                 new SmartModelChange(metaprop,           Removed.Instance)
              };
              _graph.QueueChanges(Log, true, true);
            }
            _postAction?.Invoke();
        }

        public void Undo()
        {
            // The copy goes through the smart model, not the view model, and no index is passed,
            // so this method alone decides where the restored entry lands.
            _metaProxy.SmartModel.AddCopyOfMetaProxyProperty(_property);
            SMMetaProxyProperty metaprop = _metaProxy.SmartModel.MetaProxyProperties.Find(mp => mp.UBIKID == _property.UBIKID);
            // If the copy cannot be found afterwards, no change log is queued for the undo.
            if (metaprop != null)
            {
               SmartModelChangeLog Log =new SmartModelChangeLog(true) {
                new SmartModelChange(_metaProxy.SmartModel, DependencyAdded.Instance),
                 new SmartModelChange(metaprop,           Added.Instance)
              };
              _graph.QueueChanges(Log, true, true);
            }
            _postAction?.Invoke();
        }

    }
}
