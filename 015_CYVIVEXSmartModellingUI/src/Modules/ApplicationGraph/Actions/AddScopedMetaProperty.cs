/*
 * Adds a meta property to a scoped meta class as an undoable action. Execute first makes sure the
 * underlying meta class holds the property, and creates a placeholder property when none was
 * given. It then scopes the property on the class's smart model, queues the resulting change log
 * on the graph and optionally runs a post action over the graph starting at the class. Undo
 * removes the scoped property, takes the meta property off the class only if Execute had added it,
 * and then queues changes and runs the post action the same way.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.SmartModels;
using Delta = CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Actions
{
    public class AddScopedMetaProperty : IUndoableAction
    {
        private GraphViewModel _graph;
        private ScopedMetaClassViewModel _metaClass;
        private SMMetaProperty _metaProperty;
        private SMScopedMetaProperty _scopedMetaProperty;
        private bool _wasCreated = false;
        private Action<ElementViewModel, ElementViewModel, int> _postAction;
        private int _index;

        public AddScopedMetaProperty(GraphViewModel graph, ScopedMetaClassViewModel metaClass, SMMetaProperty metaProperty, int index, Action<ElementViewModel, ElementViewModel, int> postAction)
        {
            _graph = graph;
            _metaClass = metaClass;
            _metaProperty = metaProperty;
            _index = index;
            _postAction = postAction;

        }
        public string Name
        {
            get { return string.Format("Scope MetaProperty {0} on {1}", _metaProperty.Name, _metaClass.Name); }
        }

        public void Execute()
        {
            SmartModelChangeLog changelog = new SmartModelChangeLog(true);

            // A null property gets a new placeholder string property. On redo the field already
            // holds the class's own instance, so no second placeholder is created.
            if (_metaProperty == null)
            {
                _metaProperty = CommonAccess.SmartModelFactory.CreateMetaPropertySmartModel(Guid.NewGuid(),"", "???", "New property", Kernel.PropertyTypes.String, false);
            }

            SMMetaClass sc = _metaClass.ScopedObject as SMMetaClass;
            // AddCopyOfMetaProperty reports whether it actually added an entry, and Undo uses that
            // flag to decide whether to remove the property again.
            _wasCreated = sc.AddCopyOfMetaProperty(_metaProperty, -1);
            // The class's matching entry is looked up by SoftEquals and stored in place of the
            // argument, so the scoping step and Undo both work on the class's own instance.
            _metaProperty = sc.AllMetaProperties().Find(mc2mp => mc2mp.MetaProperty.SoftEquals(_metaProperty)).MetaProperty;

            if (_wasCreated)
            {
                changelog.Add(_metaProperty, Delta.Added.Instance);
                changelog.Add(_metaClass.SmartModel.SMObject, Delta.DependencyAdded.Instance);
            }

            _scopedMetaProperty = _metaClass.SmartModel.ScopeProperty(_metaProperty);
            changelog.Add(_metaClass.SmartModel, Delta.DependencyAdded.Instance);

            _graph.QueueChanges(changelog, true, true);

            if(_postAction != null)
            {
                _graph.TraverseGraphRecursively(_metaClass, _postAction, null);
            }

        }

        public void Undo()
        {
            SmartModelChangeLog changelog = new SmartModelChangeLog(true);

            _metaClass.SmartModel.ScopedProperties.Remove(_scopedMetaProperty);
            changelog.Add(_metaClass.SmartModel, Delta.DependencyRemoved.Instance);

            if (_wasCreated)
            {
                // This only runs for a property this action added. A property that already existed
                // on the class before Execute stays; RemoveAll drops every entry that is
                // SoftEquals to it.
                _metaClass.SmartModel.SMObject.MetaProperties.RemoveAll(m => m.MetaProperty.SoftEquals(_metaProperty));

                changelog.Add(_metaClass.SmartModel.SMObject, Delta.DependencyRemoved.Instance);
            }

            _graph.QueueChanges(changelog, true, true);

            if (_postAction != null)
            {
                _graph.TraverseGraphRecursively(_metaClass, _postAction, null);
            }
        }
    }
}
