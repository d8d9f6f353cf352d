/*
 * Undoable action that adds a meta property to a meta class shown in a graph, creating a default
 * String-typed meta property when none is given. Execute adds a copy to the class, looks the
 * stored entry up again by name, records the additions in a change log and queues it on the graph.
 * Undo looks the entry up by the same name, removes it and queues the matching removal changes.
 * The optional post action runs after the class's list changes, in both directions.
 */
using System;
using System.Linq;
using CYVIVEX.SmartModelling.Common;
using static CYVIVEX.SmartModelling.Common.CommonAccess;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;
using Delta = CYVIVEX.SmartModelling.Common.SmartModels.Delta;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.Actions
{
    public class AddMetaProperty : IUndoableAction
    {
        /// <summary>
        /// This is cleared when the class rejects the add, so Undo then leaves the class untouched.
        /// </summary>
        private bool undoNecessary = true;

        private GraphViewModel         _graph;
        private MetaClassViewModel     _metaClass;
        private SMMetaProperty         _metaProperty;
        private Action                 _postAction;
        private int                    _index;

        public AddMetaProperty(GraphViewModel graph, MetaClassViewModel metaClass, SMMetaProperty metaProperty, int index, Action postAction)
        {
            _graph = graph;
            _metaClass = metaClass;
            _metaProperty = metaProperty;
            _index = index;
            _postAction = postAction;
        }

        /// <summary>
        /// This reads _metaProperty, so when the action was built with a null meta property, Name
        /// can be read only after Execute has created one.
        /// </summary>
        public string Name => string.Format ("Add MetaProperty {0} to {1}", _metaProperty.Name, _metaClass.Name);

        public void Execute ()
	    {
            // Only the first Execute can reach this branch. Afterwards _metaProperty holds the
            // stored copy, so a redo adds that same property again rather than a new one.
            if (_metaProperty == null)
            {
                _metaProperty = SmartModelFactory.CreateMetaPropertySmartModel(
                                Guid.NewGuid(),
                                SmartModelerObjectService.GetSettingForNewObject(typeof(SMMetaProperty)).NamespaceResult,
                                SmartModelerObjectService.GetSettingForNewObject(typeof(SMMetaProperty)).NameResult,
                                SmartModelerObjectService.GetSettingForNewObject(typeof(SMMetaProperty)).DescrResult,
                                SmartModelerObjectService.MetaPropertyTypes.FirstOrDefault(a => a.Description == "String"),
                                false);
            }

            if (_metaClass.AddCopyOfMetaProperty (_metaProperty, _index))
	        {
                if (_postAction != null) _postAction();

                // -> Created metaProperty is the current item in the list, which can be not the metaProperty
                var newMetaProperty = _metaClass.SmartModel.MetaProperties.Find(mp => mp.MetaProperty.Name == _metaProperty.Name);
                // Replacing the field makes the name used by Undo and by the change log refer to
                // the property stored in the class; Find returns the first entry with that name.
                _metaProperty = newMetaProperty.MetaProperty;

                var completechange = new SmartModelChangeLog(true)
            	{
					new Delta.SmartModelChange (_metaClass.SmartModel, Delta.DependencyAdded.Instance),
					new Delta.SmartModelChange (newMetaProperty, Delta.Added.Instance),
					new Delta.SmartModelChange (_metaProperty, Delta.Added.Instance)
				};
                // The new property is registered in the graph situation's model list before the
                // change log is queued and applied.
                _graph.Situation.AllModels.Add(_metaProperty);
                _graph.QueueChanges(completechange, forceEvent: true, applyToModel: true);
                _graph.SelectSingleElement(_metaClass);
	        }
	        else
	        {
	            undoNecessary = false;
	        }
	    }

		public void Undo ()
	    {
	        if (undoNecessary)
	        {
                // The match is by name, so if the class holds several meta properties with this
                // name, the first one is removed.
                var smc2metaProperty = _metaClass.SmartModel.MetaProperties.Find(mp => mp.MetaProperty.Name == _metaProperty.Name);
	            _metaClass.SmartModel.MetaProperties.Remove (smc2metaProperty);

                if (_postAction != null) _postAction();

                var completechange = new SmartModelChangeLog(true)
                {
                    new Delta.SmartModelChange(_metaClass.SmartModel, Delta.DependencyRemoved.Instance),
                    new Delta.SmartModelChange(smc2metaProperty, Delta.Removed.Instance)
                };
                _graph.QueueChanges(completechange, forceEvent: true, applyToModel: true);
	        }
	    }
	}
}
