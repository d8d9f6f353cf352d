/*
 * Undoable action that adds a meta proxy property to a meta proxy view model inside a graph. If no
 * property was passed, Execute creates one with a new GUID and the default namespace, name and
 * description. It then asks the view model to insert a copy at the given index and re-reads the
 * stored copy by UBIKID. On success it registers the property in the graph's situation, queues a
 * change log and selects the proxy. If the insert fails, undoNecessary is cleared so Undo does
 * nothing; otherwise Undo removes the property by UBIKID and queues the opposite changes.
 */
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;
using System;

using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.WPF.Gemini.Framework.Threading;

namespace CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.Actions
{
    public class AddMetaProxyProperty : IUndoableAction
    {
        GraphViewModel _graph;
        MetaProxyViewModel _metaProxy;
        SMMetaProxyProperty _property;
        Action _postAction;
        /// <summary>
        /// Insert position, passed on to AddCopyOfMetaProxyProperty.
        /// </summary>
        int _index;
        /// <summary>
        /// Starts true and is cleared only when Execute's insert fails, so Undo never tries to
        /// remove something that was never added.
        /// </summary>
        bool undoNecessary = true;

        public AddMetaProxyProperty(GraphViewModel graph,MetaProxyViewModel metaProxy, SMMetaProxyProperty property, int index, Action postAction)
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
                return $"Add MetaProxyProperty {_property.Name} to {_metaProxy.Name}";
            }
        }

        public void Execute()
        {
            if (_property == null)
            {

                // GetSettingForNewObject is queried with the SMMetaProperty type three times, once
                // for each of namespace, name and description.
                _property = CommonAccess.SmartModelFactory.CreateMetaProxyPropertySmartModel(
                        System.Guid.NewGuid(),
                        SmartModelerObjectService.GetSettingForNewObject(typeof(SMMetaProperty)).NamespaceResult,
                        SmartModelerObjectService.GetSettingForNewObject(typeof(SMMetaProperty)).NameResult,
                        SmartModelerObjectService.GetSettingForNewObject(typeof(SMMetaProperty)).DescrResult
                        );
            }
            // The view model inserts a copy rather than _property itself, which is why the stored
            // instance is looked up afterwards.
            if (_metaProxy.AddCopyOfMetaProxyProperty(_property, _index))
            {
                _postAction?.Invoke();
                // From here on _property refers to the copy that the model holds, matched by
                // UBIKID. Undo finds it again through the same UBIKID.
                _property = _metaProxy.SmartModel.MetaProxyProperties.Find(mp => mp.UBIKID == _property.UBIKID);

                // Two entries: the proxy gains a dependency and the property counts as added. Undo
                // queues the mirror pair, dependency-removed and removed.
                SmartModelChangeLog Log = new SmartModelChangeLog(true) {
                    new SmartModelChange(_metaProxy.SmartModel, DependencyAdded.Instance),
                     new SmartModelChange(_property,           Added.Instance)
                };

                _graph.Situation.AllModels.Add(_property);
                _graph.QueueChanges(Log, true, true);
                _graph.SelectSingleElement(_metaProxy);
            }
            else
            {
                undoNecessary = false;
            }
        }

        public void Undo()
        {
         if (undoNecessary)
              {
                  // The lookup goes by UBIKID, so it finds the copy that Execute stored in the
                  // list.
                  SMMetaProxyProperty metaprop = _metaProxy.SmartModel.MetaProxyProperties.Find(mp => mp.UBIKID == _property.UBIKID);
                  _metaProxy.SmartModel.MetaProxyProperties.Remove(metaprop);
                  _postAction?.Invoke();
                  SmartModelChangeLog Log = new SmartModelChangeLog(true) {
                    new SmartModelChange(_metaProxy.SmartModel, DependencyRemoved.Instance),
                     new SmartModelChange(metaprop,           Removed.Instance)
                };
                  _graph.QueueChanges(Log, true, true);
              }
        }
    }
}
