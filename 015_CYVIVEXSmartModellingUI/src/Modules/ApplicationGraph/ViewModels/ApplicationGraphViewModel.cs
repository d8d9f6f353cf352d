#region using directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.DataExchange;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;
using CYVIVEX.SmartModelling.UI.Interfaces;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Commands;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Framework.Commands;
using CYVIVEX.WPF.Gemini.Framework.Services;
using CYVIVEX.WPF.Gemini.Framework.Threading;
using CYVIVEX.WPF.Gemini.Modules.Toolbox.Models;

#endregion

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{
    [DataContract(IsReference = true)]
    [Export(typeof (ApplicationGraphViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ApplicationGraphViewModel : GraphViewModel, IDropable, ICommandHandler<EditScopedObjectCommandDefinition>, ICommandHandler<UpdateContextCommandDefinition>
    {
        #region fields

        private readonly IInspectorTool _inspectorTool;

        /// <summary>
        /// Running Y cursor shared by InternalAutoArrange and AutoArrangeElement, reset at the
        /// start of each arrange.
        /// </summary>
        private double _autoArrangeYOffset;

        private List<ViewModelBase> _elementTreeUp;

        #endregion

        protected override IInspectorTool Inspector => _inspectorTool;

        #region ctor

        [ImportingConstructor]
        public ApplicationGraphViewModel(IInspectorTool inspectorTool, [ImportMany] ISmartModelCommand<SMApplication>[] externalCommands) : this(inspectorTool, null, externalCommands)
        {
        }
        
        /// <summary>
        /// Each top-level element without a connected first input starts its own band: X 0, Y at
        /// the running offset. Its tree is then walked and the offset moves 200 further down.
        /// Queries never start a band; AutoArrangeElement places connected ones beside their
        /// target.
        /// </summary>
        protected override void InternalAutoArrange()
        {
            _autoArrangeYOffset = 0.0; //Reset start value for y offset for each new arrange

            var topLevelElements = ThreadSafeElementsCopy.OfType<SmartModelViewModel>().ToList();
            foreach (var t in topLevelElements)
            {
                if (t is QueryViewModel) continue;
                // Only input connector 0 decides whether an element is a root; an element with no
                // inputs is a root too.
                if (t.InputConnectors.Count == 0 || !t.InputConnectors[0].IsConnected)
                {
                    t.X = 0.0; //Reset start value for x offset
                    t.Y = _autoArrangeYOffset;
                    TraverseGraphRecursively(t, AutoArrangeElement, null);
                    _autoArrangeYOffset += 200;
                }
            }
        }

        private void AutoArrangeElement(ElementViewModel element, ElementViewModel parent, int yIndex)
        {
            // parent is read only when the first input is connected, so a root never needs one.
            if (element.InputConnectors.Count > 0 && element.InputConnectors[0].IsConnected) element.X = parent.X + Properties.ApplicationGraph.Default.ScopeOffset;
            else element.X = 0.0; //Reset start value for x offset on new containment trees
            // The offset is shared across the whole arrange, so every later path and root lands
            // below all earlier ones.
            if(yIndex > 0) _autoArrangeYOffset += 200; //new containment paths are rendered lower (except the first path)
            element.Y = _autoArrangeYOffset;
            //Queries in the RootObjectsConnector and InfrastructureConnector end one level before their target
            var childIndex = 1;
            // childIndex runs across both connector kinds, so an element's root and infrastructure
            // queries stack in one column. With ClassificationOffset 100, the first lands 50 below
            // the element, the next 100 below. Only the first connection of each connector is
            // moved.
            var rootObjectsConnectors = new List<RootObjectsConnectorViewModel>(element.InputConnectors.OfType<RootObjectsConnectorViewModel>());
            foreach (var c in rootObjectsConnectors)
            {
                if (c.Connections.Count <= 0) continue;
                c.Connections.First().From.Element.X = element.X - Properties.InheritanceGraph.Default.ClassificationOffset;
                c.Connections.First().From.Element.Y = element.Y + (Properties.InheritanceGraph.Default.ClassificationOffset / 2) * childIndex;
                childIndex++;
            }
            var infraConnectors = new List<InfrastructureConnectorViewModel>(element.InputConnectors.OfType<InfrastructureConnectorViewModel>());
            foreach (var c in infraConnectors)
            {
                if (c.Connections.Count <= 0) continue;
                c.Connections.First().From.Element.X = element.X - Properties.InheritanceGraph.Default.ClassificationOffset;
                c.Connections.First().From.Element.Y = element.Y + (Properties.InheritanceGraph.Default.ClassificationOffset / 2) * childIndex;
                childIndex++;
            }
        }

        protected override Task DoLoad(string filePath)
        {
            return base.DoLoad(filePath);
        }

        protected override Task DoNew()
        {
            return base.DoNew();
        }

        protected override Task DoSave(string filePath)
        {
            return base.DoSave(filePath);
        }

        protected override string DefaultName => "Application";

        protected override string Extension => ".smapp";

        public override Uri IconSource => new Uri("pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Images/Types/Relation.png");
        
        protected override string GetImportFilters()
        {
            return "CYVIVEX Smart Excel App (*.xls)|*.xls";
        }

        public override bool ImportFileIsValid(string fileName)
        {
            // Only ".xls" passes, compared without regard to case. Names without an extension, and
            // ".xlsx" files, are rejected.
            var extension = Path.GetExtension(fileName);
            return !string.IsNullOrEmpty(extension) && extension.ToLower() == ".xls";
        }

        #endregion

        #region dependencies

        /// <summary>
        /// Get element dependencies via the SmartModel. For example: get all context connections for an application
        /// </summary>
        /// <param name="element">where to get dependency from</param>
        /// <param name="cancelToken"></param>
        public override void ResolveAndShowDependencies(ElementViewModel element, CancellationToken? cancelToken)
        {
            // The busy token is released in finally on every path, cancellation included.
            Guid busyToken = AddBusyToken("ResolveAndShowDependecies: " + element?.Name);
            try
            {
                // A token that is already cancelled stops here, before any resolution, and still
                // removes the element.
                cancelToken?.ThrowIfCancellationRequested();

                //ctx resolve
                if(element is ApplicationViewModel) CheckForContexts(element as ApplicationViewModel, cancelToken);

                //query resolve + scope resolve + classifications resolve
                if (element is ContextViewModel)
                {
                    // For a context, child scopes are resolved before its queries.
                    CheckForContextChildren(element as ContextViewModel, cancelToken);
                    CheckForContextQueries(element as ContextViewModel, cancelToken);
                }

                //scope resolve
                if (element is ScopedMetaClassViewModel)
                {
                    CheckForScopedChildren(element as ScopedMetaClassViewModel, cancelToken);
                }

                //necessary for scoped query items
                if (element is ScopedQueryViewModel)
                {
                    ((ScopedQueryViewModel) element).SmartModel.FillInScopedQueryItemsFromQuery();
                }
            }
            catch (OperationCanceledException e)
            {
                //on cancel, remove the element from the graph/canvas and all its' connections
                RemoveElementAndConnections(element);
                // The element and its connections are already off the canvas; the cancellation
                // still reaches the caller.
                throw e;
            }
            finally
            {
                RemoveBusyToken(busyToken);
            }
        }

        internal void CheckForContextQueries(ContextViewModel contextViewModel, CancellationToken? cancelToken)
        {
            // Infrastructure queries are resolved before root queries. Each call prunes only its
            // own kind of dynamic connector.
            CheckForInfrastructureQueries(contextViewModel, cancelToken);
            CheckForRootQueries(contextViewModel, cancelToken);
        }

        internal void CheckForRootQueries(ContextViewModel contextViewModel, CancellationToken? cancelToken)
        {
            var startY = 150; //we have to offset since multiple queries on the same y line disturb the connector
            var currentQueries = new List<SMQuery>();
            var queries = new List<SMQuery>(contextViewModel.SmartModel.RootQueries);
            foreach (var qry in queries)
            {
                cancelToken?.ThrowIfCancellationRequested();

                currentQueries.Add(qry);
                //find query in application graph
                var query = ThreadSafeElementsCopy.OfType<QueryViewModel>().FirstOrDefault(e => e.SmartModel.SoftEquals(qry));
                if (query == null) query = new QueryViewModel(contextViewModel.Source, qry, this);
                bool isNew;
                query = OnElementDropped(query, out isNew, false, cancelToken) as QueryViewModel; //creates a query on the canvas if it does not exist already
                if (query == null) continue;

                //if query is new give it a graph position
                if (!isNew)
                {
                    query.X = contextViewModel.X - Properties.ApplicationGraph.Default.ClassificationOffset;
                    // Queries are placed only when OnElementDropped reports isNew as false. Each
                    // one sits ClassificationOffset left of the context, starting at context.Y +
                    // 200, then + 350, + 500, each 150 lower.
                    query.Y = contextViewModel.Y + 50 + startY;
                    startY += 150;
                }

                //now check if a connection already exists
                lock (contextViewModel)
                {
                    //if connection doesnt exist
                    if (!contextViewModel.HasRootQueryConnection(query))
                    {
                        //get the connectors
                        var outp = query.OutputConnectors.FirstOrDefault(x => x.GetType() == typeof(ChildrenConnectorViewModel)) as ChildrenConnectorViewModel;
                        // The context must have a RootObjectsConnectorViewModel input. The
                        // GetType() comparison matches that exact type only, not derived types.
                        var inp = contextViewModel.InputConnectors.FirstOrDefault(x => x.GetType() == typeof(RootObjectsConnectorViewModel)) as RootObjectsConnectorViewModel;
                        ShowConnectionIfNecessary(outp, inp);
                    }
                }
            }

            //Remove queries that are in the canvas but do not exist anymore in the context
            //These things happen with AOP scenarios, if a user removes a context via AOP-Viewer
            lock (contextViewModel)
            {
                //we need a copy of this since we may modify the list in the loop
                var checkingConnectors = new List<DynamicRootObjectsConnectorViewModel>(contextViewModel.InputConnectors.OfType<DynamicRootObjectsConnectorViewModel>());
                // Only dynamic root connectors are pruned. A connection stays only if its source
                // element wraps an SMQuery still listed in RootQueries; connections from any other
                // kind of source are removed.
                foreach (var c in checkingConnectors)
                {
                    cancelToken?.ThrowIfCancellationRequested();

                    if (c.IsConnected)
                    {
                        var tmpConnections = new List<ConnectionViewModel>(c.Connections);
                        foreach (var cm in tmpConnections)
                        {
                            var remove = true;
                            if (cm != null && cm.From != null && cm.From.Element != null && cm.From.Element is SmartModelViewModel)
                            {
                                var query = ((SmartModelViewModel) cm.From.Element).SmartModel as SMQuery;
                                if (query != null)
                                {
                                    if (currentQueries.Find(x => x.SoftEquals(query)) != null) remove = false;
                                }
                            }
                            if (!remove) continue;

                            InternalRemoveConnection(cm);
                            //remove connector once its orphaned
                            if (c.Connections.Count == 0)
                            {
                                // A dynamic connector leaves the context as soon as its last
                                // connection is gone. The connector matched by exact type above is
                                // not pruned here.
                                contextViewModel.InputConnectors.Remove(c);
                            }
                        }
                    }
                }
                checkingConnectors.Clear();
            }
            currentQueries.Clear();
        }

        /// <summary>
        /// Mirrors CheckForRootQueries for InfraQueries, the InfrastructureConnectorViewModel input
        /// and the dynamic infrastructure connectors. Placement and pruning follow the same rules,
        /// so changes belong in both.
        /// </summary>
        internal void CheckForInfrastructureQueries(ContextViewModel contextViewModel, CancellationToken? cancelToken)
        {
            var startY = 150; //we have to offset since multiple queries on the same y line disturb the connector
            var currentQueries = new List<SMQuery>();
            var queries = new List<SMQuery>(contextViewModel.SmartModel.InfraQueries);
            foreach (var qry in queries)
            {
                cancelToken?.ThrowIfCancellationRequested();

                currentQueries.Add(qry);
                //find query in application graph
                var query = ThreadSafeElementsCopy.OfType<QueryViewModel>().FirstOrDefault(e => e.SmartModel.SoftEquals(qry));
                if (query == null) query = new QueryViewModel(contextViewModel.Source, qry, this);
                bool isNew;
                query = OnElementDropped(query, out isNew, false, cancelToken) as QueryViewModel; //creates a query on the canvas if it does not exist already
                if (query == null) continue;
                
                //if query is new give it a graph position
                if (!isNew)
                {
                    query.X = contextViewModel.X - Properties.ApplicationGraph.Default.ClassificationOffset;
                    query.Y = contextViewModel.Y + 50 + startY;
                    startY += 150;
                }

                //now check if a connection already exists
                lock (contextViewModel)
                {
                    //if connection doesnt exist
                    if (!contextViewModel.HasInfraQueryConnection(query))
                    {
                        //get the connectors
                        var outp = query.OutputConnectors.FirstOrDefault(x => x.GetType() == typeof (ChildrenConnectorViewModel)) as ChildrenConnectorViewModel;
                        // Exact-type match on the context's InfrastructureConnectorViewModel; the
                        // context must have one.
                        var inp = contextViewModel.InputConnectors.FirstOrDefault(x => x.GetType() == typeof (InfrastructureConnectorViewModel)) as InfrastructureConnectorViewModel;
                        ShowConnectionIfNecessary(outp, inp);
                    }
                }
            }

            //Remove queries that are in the canvas but do not exist anymore in the context
            //These things happen with AOP scenarios, if a user removes a context via AOP-Viewer
            lock (contextViewModel)
            {
                //we need a copy of this since we may modify the list in the loop
                var checkingConnectors = new List<DynamicInfrastructureConnectorViewModel>(contextViewModel.InputConnectors.OfType<DynamicInfrastructureConnectorViewModel>());
                foreach(var c in checkingConnectors)
                {
                    cancelToken?.ThrowIfCancellationRequested();

                    if (c.IsConnected)
                    {
                        var tmpConnections = new List<ConnectionViewModel>(c.Connections);
                        foreach (var cm in tmpConnections)
                        {
                            var remove = true;
                            if (cm != null && cm.From != null && cm.From.Element != null && cm.From.Element is SmartModelViewModel)
                            {
                                var query = ((SmartModelViewModel)cm.From.Element).SmartModel as SMQuery;
                                if (query != null)
                                {
                                    if (currentQueries.Find(x => x.SoftEquals(query)) != null) remove = false;
                                }
                            }
                            if (!remove) continue;

                            InternalRemoveConnection(cm);
                            //remove connector once its orphaned
                            if (c.Connections.Count == 0)
                            {
                                contextViewModel.InputConnectors.Remove(c);
                            }
                        }
                    }
                }
                checkingConnectors.Clear();
            }
            currentQueries.Clear();
        }

        /// <summary>
        /// Same scheme as the query checks, applied to ScopedClassifications and the
        /// ClassificationConnectorViewModel input. Positions use the InheritanceGraph
        /// ClassificationOffset.
        /// </summary>
        internal void CheckForScopeClassifications(ScopedMetaClassViewModel metaClass, CancellationToken? cancelToken)
        {
            var startY = 150; //we have to offset since multiple queries on the same y line disturb the connector
            var currentClassifications = new List<SMClassification>();
            var classifications = new List<SMClassification>(metaClass.SmartModel.ScopedClassifications);
            foreach (var classification in classifications)
            {
                cancelToken?.ThrowIfCancellationRequested();

                currentClassifications.Add(classification);
                //find classification in application graph
                var vm = ThreadSafeElementsCopy.OfType<ClassificationViewModel>().FirstOrDefault(e => e.SmartModel.SoftEquals(classification));
                if (vm == null) vm = new ClassificationViewModel(metaClass.Source, classification, this);
                bool isNew;
                vm = OnElementDropped(vm, out isNew, false, cancelToken) as ClassificationViewModel; //creates a classification on the canvas if it does not exist already
                if (vm == null) continue;

                //if classification is new give it a graph position
                if (!isNew)
                {
                    vm.X = metaClass.X - Properties.InheritanceGraph.Default.ClassificationOffset;
                    vm.Y = metaClass.Y + 50 + startY;
                    startY += 150;
                }

                //now check if a connection already exists
                lock (metaClass)
                {
                    //if connection doesnt exist
                    if (!metaClass.HasClassificationConnection(vm))
                    {
                        //get the connectors
                        var outp = vm.OutputConnectors.FirstOrDefault(x => x.GetType() == typeof (ChildrenConnectorViewModel)) as ChildrenConnectorViewModel;
                        var inp = metaClass.InputConnectors.FirstOrDefault(x => x.GetType() == typeof (ClassificationConnectorViewModel)) as ClassificationConnectorViewModel;
                        ShowConnectionIfNecessary(outp, inp);
                    }
                }
            }

            //Remove classifications that are in the canvas but do not exist anymore in the scope
            //These things happen with AOP scenarios, if a user removes a context via AOP-Viewer
            lock (metaClass)
            {
                //we need a copy of this since we may modify the list in the loop
                var checkingConnectors = new List<DynamicClassificationConnectorViewModel>(metaClass.InputConnectors.OfType<DynamicClassificationConnectorViewModel>());
                foreach (var c in checkingConnectors)
                {
                    cancelToken?.ThrowIfCancellationRequested();

                    if (c.IsConnected)
                    {
                        var tmpConnections = new List<ConnectionViewModel>(c.Connections);
                        foreach (var cm in tmpConnections)
                        {
                            var remove = true;
                            if (cm != null && cm.From != null && cm.From.Element != null && cm.From.Element is SmartModelViewModel)
                            {
                                var classification = ((SmartModelViewModel)cm.From.Element).SmartModel as SMClassification;
                                if (classification != null)
                                {
                                    if (currentClassifications.Find(x => x.SoftEquals(classification)) != null) remove = false;
                                }
                            }
                            if (!remove) continue;

                            InternalRemoveConnection(cm);
                            //remove connector once its orphaned
                            if (c.Connections.Count == 0)
                            {
                                metaClass.InputConnectors.Remove(c);
                            }
                        }
                    }
                }
                checkingConnectors.Clear();
            }
            currentClassifications.Clear();
        }

        internal void CheckForContextChildren(ContextViewModel context, CancellationToken? cancelToken)
        {
            var startY = 150; //we have to offset since multiple queries on the same y line disturb the connector
            var secondScopeOffset = startY;
            var outputComp = context.OutputConnectors.FirstOrDefault(x => x.GetType() == typeof (ChildrenConnectorViewModel)) as ChildrenConnectorViewModel;
            // The context must have a ChildrenConnectorViewModel output. delConnections starts
            // with all of its connections, and each scope still in RootScopes takes its own out.
            // Whatever is left after the loop is removed from the canvas.
            var delConnections = new List<ConnectionViewModel>(outputComp.Connections);
            var list = new List<SMScopedMetaClass>(context.SmartModel.RootScopes.OfType<SMScopedMetaClass>());
            foreach(var item in list)
            { 
                cancelToken?.ThrowIfCancellationRequested();

                // child stays null unless a connection from this context already reaches a scope
                // that soft-equals the item.
                ScopedMetaClassViewModel child = null;
                lock (context)
                {
                    //check if the connection exists, if yes keep it and remove from list
                    var temp = new List<ConnectionViewModel>(outputComp.Connections);
                    foreach (var cm in temp)
                    {
                        cancelToken?.ThrowIfCancellationRequested();

                        if (cm.To != null && cm.To.Element is ScopedMetaClassViewModel)
                        {
                            var vmSm = ((ScopedMetaClassViewModel) cm.To.Element).SmartModel;
                            if (item.SoftEquals(vmSm))
                            {
                                child = (ScopedMetaClassViewModel) cm.To.Element;
                            }
                        }
                    }
                }

                cancelToken?.ThrowIfCancellationRequested();

                //if element and connection does not exist, create it
                if (child == null)
                {
                    //set ctx for UpdateContext (UpdateContext has to happen here!)
                    bool isnew;
                    item.Context = context.SmartModel;
                    //workaround: search first in current elements since connections need the same reference
                    child = ThreadSafeElementsCopy.OfType<ScopedMetaClassViewModel>().FirstOrDefault(e => e.SmartModel.SoftEquals(item));
                    if (child == null)
                    {
                        child = new ScopedMetaClassViewModel(context.Source, item, this);
                    }
                    child = OnElementDropped(child, out isnew, false, cancelToken) as ScopedMetaClassViewModel; //creates an element on the canvas if it does not exist already
                    if (!isnew)
                    {
                        //update element location when it is new
                        var newchildX = context.X + Properties.ApplicationGraph.Default.ScopeOffset;
                        // Negative X is clamped to 0.
                        if (newchildX < 0) newchildX = 0;
                        child.X = newchildX;
                        child.Y = startY;
                        // Y here is absolute, not relative to the context. Scopes placed in one
                        // run land at 150, 300, 450, each 150 below the one before.
                        startY = (int) child.Y + secondScopeOffset;
                    }
                }

                cancelToken?.ThrowIfCancellationRequested();

                lock (context)
                {
                    var inp = child.InputConnectors.FirstOrDefault(x => x.GetType() == typeof (ParentConnectorViewModel)) as ParentConnectorViewModel;
                    // Matching is on the input connector, so every connection into this child's
                    // parent connector is kept, not only the one just shown.
                    var connection = ShowConnectionIfNecessary(outputComp, inp);
                    //remove existing connections for this child from delete list
                    delConnections.RemoveAll(c => c.To == inp);
                }
            }

            //remove all connections that no longer exist in the AOP Space
            foreach (var c in delConnections)
            {
                InternalRemoveConnection(c);
            }
        }

        internal void CheckForContexts(ApplicationViewModel application, CancellationToken? cancelToken)
        {
            var startY = 150; //we have to offset since multiple queries on the same y line disturb the connector

            var outputComp = application.OutputConnectors.FirstOrDefault(x => x.GetType() == typeof (ChildrenConnectorViewModel)) as ChildrenConnectorViewModel;
            // Same keep-list scheme as for scopes: connections to contexts no longer in the
            // application are removed after the loop. The application must have a
            // ChildrenConnectorViewModel output.
            var delConnections = new List<ConnectionViewModel>(outputComp.Connections);            
            foreach (var item in application.SmartModel.Contexts)
            {
                cancelToken?.ThrowIfCancellationRequested();

                var child = ThreadSafeElementsCopy.OfType<ContextViewModel>().FirstOrDefault(e => e.SmartModel.SoftEquals(item)); 
                if (child == null)
                {
                    child = new ContextViewModel(application.Source, item, this);
                }
                bool isnew;
                child = OnElementDropped(child, out isnew, false, cancelToken) as ContextViewModel; //creates an element on the canvas if it does not exist already
                if (!isnew)
                {
                    //update element location when it is new
                    var newchildX = application.X + Properties.ApplicationGraph.Default.ScopeOffset;
                    if (newchildX < 0) newchildX = 0;
                    child.X = newchildX;
                    var newchildY = application.Y + startY;
                    if (newchildY < 0) newchildY = 0;
                    child.Y = newchildY;
                    // The offset doubles per placed context, so contexts land at application.Y +
                    // 150, + 300, + 600, + 1200. Both X and Y are clamped to 0.
                    startY += startY; //second offset scheme                
                }

                // Connector lookup and keep-list update happen under the application lock, the
                // same object other resolution code locks on.
                lock (application)
                {
                    var parentConnector = child.InputConnectors.FirstOrDefault(x => x.GetType() == typeof (ApplicationConnectorViewModel)) as ApplicationConnectorViewModel;
                    var connection = ShowConnectionIfNecessary(outputComp, parentConnector);
                    //remove existing connections for this child from delete list
                    delConnections.RemoveAll(c => c.To == parentConnector);
                }
            }

            //remove all connections that no longer exist in the AOP Space
            foreach (var c in delConnections)
            {
                InternalRemoveConnection(c);
            }
            
        }

        internal void CheckForScopedChildren(ScopedMetaClassViewModel scope, CancellationToken? cancelToken)
        {
            cancelToken?.ThrowIfCancellationRequested();

            // Only scopes that carry a context are resolved; any other scope leaves the canvas
            // untouched.
            if (scope?.SmartModel?.Context != null)
            {
                try
                {
                    var start = (int) scope.Y;
                    var insertPosition = start;

                    var elements = ThreadSafeElementsCopy;
                    var contextVM = elements.OfType<ContextViewModel>().FirstOrDefault(vm => vm.SmartModel != null && vm.SmartModel.SoftEquals(scope.SmartModel?.Context));
                    // New child elements take the source of the matching context on the canvas, or
                    // LOCAL when that context is not shown.
                    var source = contextVM != null ? contextVM.Source : Source.LOCAL;

                    cancelToken?.ThrowIfCancellationRequested();

                    SMCollection<SMScopedConnection> connections;
                    SMCollection<ISMContextScope> allScopes;
                    // Both collections are copied while the scope is locked, and everything below
                    // works on these copies.
                    lock (scope)
                    {
                        //MetaOption: thread safety by ToList()
                        connections = new SMCollection<SMScopedConnection>(scope.SmartModel.Context.AllConnections, true);
                        allScopes = new SMCollection<ISMContextScope>(scope.SmartModel.Context.AllScopes, true);
                    }
                    //find all resulting children for the scope connection combinations
                    var currentPairs = new List<ConnectionScopePair>();
                    foreach (var child in allScopes)
                    {
                        //search for best pair match  
                        //there is an equals function in the ConnectionScopePair class which uses early reference
                        var connection = GetBestScopedConnection(scope.SmartModel.Context, scope.SmartModel.TargetMetaClass, child.TargetMetaClass, null, scope.Source);
                        if (connection != null)
                        {
                            //create pair object in list
                            currentPairs.Add(new ConnectionScopePair(connection, child));
                        }
                    }

                    //connection view model objects with a to property referencing the parent scope
                    var parentConnector = scope.OutputConnectors.FirstOrDefault(x => x.GetType() == typeof (ChildrenConnectorViewModel)) as ChildrenConnectorViewModel;
                    // Snapshot of the existing scope connections, so removing connections below
                    // does not disturb the iteration.
                    var scopeConnections = new List<ScopeConnectionViewModel>(parentConnector.Connections.OfType<ScopeConnectionViewModel>());
                    //remove connections that do not have a complexPair
                    foreach (var connection in scopeConnections)
                    {
                        cancelToken?.ThrowIfCancellationRequested();

                        if (connection.To != null && connection.To.Element is IScopedElementViewModel)
                        {
                            //search for smartmodel because this pairs need the smartmodel reference
                            var vmSm = ((SmartModelViewModel) connection.To.Element).SmartModel;
                            var currentPair = new ConnectionScopePair(connection.ScopedConnectionSmartModel, (ISMContextScope) vmSm);

                            //remove this connection if it does not exist in the current ConnectionScopePairs list
                            if (currentPairs.FirstOrDefault(x => x != null && x.Equals(currentPair)) == null)
                            {
                                // A canvas connection survives only while its scoped connection
                                // and its target scope together equal one of the current pairs.
                                InternalRemoveConnection(connection);
                            }
                        }
                    }

                    //self connection
                    if (currentPairs.FirstOrDefault(x => x?.Scope != null && x.Scope.SoftEquals(scope.SmartModel)) == null)
                    {
                        //remove (insert later) scope reference for the scope if no longer needed
                        scope.SelfReference = null;
                    }

                    // After the removals the list is copied again; each pair below takes its match
                    // out of the copy.
                    cancelToken?.ThrowIfCancellationRequested();

                    //refresh local copy
                    scopeConnections = new List<ScopeConnectionViewModel>(parentConnector.Connections.OfType<ScopeConnectionViewModel>());
                    //detect changes of classification and update without recreation of objects
                    //Important: Could be unnecessary, since it is necessary only for dynamic connections
                    //e.g. scope on user input
                    foreach (var pair in currentPairs)
                    {
                        cancelToken?.ThrowIfCancellationRequested();

                        SmartModelViewModel targetVm = null;
                        //check if the pair currently exist
                        ScopeConnectionViewModel existingConnection = null;
                        foreach (var scopeConnection in scopeConnections)
                        {
                            cancelToken?.ThrowIfCancellationRequested();

                            //search for smartmodel because this pairs need the smartmodel reference
                            if (scopeConnection.To != null)
                            {
                                var vmSm = ((SmartModelViewModel) scopeConnection.To.Element).SmartModel as ISMContextScope;
                                var currentPair = new ConnectionScopePair(scopeConnection.ScopedConnectionSmartModel, vmSm);
                                if (pair.Equals(currentPair))
                                {
                                    //exists
                                    targetVm = (SmartModelViewModel) scopeConnection.To.Element;
                                    existingConnection = scopeConnection;
                                    //update new connection path in case a new perspective changed the classification
                                    existingConnection.ScopedConnectionSmartModel = pair.Connection;
                                    break;
                                }
                            }
                        }
                        //remove existing from delete list
                        if (existingConnection != null)
                        {
                            // Taking the match out keeps one canvas connection from being claimed
                            // by two pairs.
                            scopeConnections.Remove(existingConnection);
                        }
                        else //create new element
                        {
                            //could be that this pair already exists -> on existing classification changes
                            //check if this is a self reference, then we do not have a specific scope at this connection
                            if (scope.SmartModel.SoftEquals(pair.Scope))
                            {
                                // A pair that points back at the scope is kept as SelfReference on
                                // the scope, not as an element or connection on the canvas.
                                scope.SelfReference = pair.Connection;
                            }
                            else if (targetVm == null)
                            {
                                //resolve model object
                                bool isnew = false;
                                //create path for 3-layer-scope (graph represents only 2-layer-scope)
                                if (pair.Scope is SMScopedMetaClass)
                                {
                                    targetVm = new ScopedMetaClassViewModel(source, pair.Scope as SMScopedMetaClass, this);
                                    targetVm = OnElementDropped(targetVm, out isnew, false, cancelToken) as ScopedMetaClassViewModel;
                                }
                                else if (pair.Scope is SMScopedQuery)
                                {
                                    targetVm = new ScopedQueryViewModel(source, pair.Scope as SMScopedQuery, this);
                                    targetVm = OnElementDropped(targetVm, out isnew, false, cancelToken) as ScopedQueryViewModel;
                                }

                                if (!isnew)
                                {
                                    //update element location when it is new
                                    var newchildX = scope.X + Properties.ApplicationGraph.Default.ScopeOffset;
                                    // Negative X is clamped to 0.
                                    if (newchildX < 0) newchildX = 0;
                                    targetVm.X = newchildX;
                                    targetVm.Y = insertPosition;
                                    // The insert cursor starts at the scope's Y and moves half a
                                    // ScopeOffset below each child placed here. Example: scope at
                                    // Y 300 with ScopeOffset 200 puts children at 300, 400, 500.
                                    insertPosition= (int)targetVm.Y + Properties.ApplicationGraph.Default.ScopeOffset / 2;
                                }

                                var parentConnector2 = targetVm.InputConnectors.FirstOrDefault(x => x.GetType() == typeof (ParentConnectorViewModel)) as ParentConnectorViewModel;
                                // The pair's scoped connection goes along as the extra argument.
                                // CreateConnectionViewModel binds a ScopeConnectionViewModel to an
                                // SMScopedConnection argument.
                                var scopeConnection = (ScopeConnectionViewModel)ShowConnectionIfNecessary(parentConnector, parentConnector2, pair.Connection);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This also catches the OperationCanceledException thrown by the token checks
                    // in this method. A cancel here therefore goes to HandleException and does not
                    // reach ResolveAndShowDependencies.
                    HandleException(ex, "Child scope resolution task");
                }
            }
        }

        /// <summary>
        /// Separates the chain of responsibilities to fetch the ConnectionScopePair and ScopedConnection
        /// </summary>
        /// <param name="ctx">The current Context which contains the ScopeNetwork</param>
        /// <param name="from">The SubjectRole of the Association that </param>
        /// <param name="target">The ObjectRole of the Association we are currently looking for</param>
        /// <param name="usesRelation">null = doesn't matter, yes or no specific id relation use wanted, it may be ignored if no result comes up</param>
        /// <param name="source">Pass the source from the parent scope to the child since it is important for questionmarks etc in addition to the chosen perspective</param>
        /// <returns>the Scoped connection nearest to the source and the target (shortest path) returns null if no connection was found</returns>
        public SMScopedConnection GetBestScopedConnection(SMContext ctx, SMMetaClass from, SMMetaClass target, bool? usesRelation, Source source)
        {
            SMScopedConnection ScopedConnection = null;
            // Starts at int.MaxValue, held in a long, so any smaller distance on the first
            // candidate wins. With no context, or no candidate passing both checks, the result is
            // null.
            long lastBestRating = int.MaxValue;

            if (ctx != null)
            {
                // The loop runs on a copy, so the context's connection list may change meanwhile.
                var candidates = ctx.AllConnections.ThreadsafeCopy();
                foreach (var tmpScoConn in candidates)
                {
                    //search the best scoped relation (connection)
                    //check existence and if a best relationMatching was searched

                    if (usesRelation == null || tmpScoConn.UsesRelation == usesRelation)
                    {
                        // A candidate must beat the current best rating on both distances, first
                        // its parent against from, then its child against target. The rating it
                        // leaves behind is the larger of the two. Example: candidates with
                        // distances (2,1), (1,1) and (0,3), in that order. The first sets the
                        // rating to 2, the second lowers it to 1, and the third is dropped because
                        // 3 is not below 1.
                        var distance1 = tmpScoConn.Parent.AssignableDistance(from);
                        //1) check if metaclass matches with current scope (is the connection relevant), 
                        //2) and if it has a better ranking than other candidates
                        if (distance1 < lastBestRating)
                        {
                            var distance2 = tmpScoConn.Child.AssignableDistance(target);
                            if (distance2 < lastBestRating)
                            {
                                //Set a new best rating
                                lastBestRating = Math.Max(distance1, distance2);
                                //Set as new pair of best suiting metaclass and best scoped connection
                                ScopedConnection = tmpScoConn;
                            }
                        }
                    }
                }
            }
            return ScopedConnection;
        }

        #endregion

        #region connections

        /// <summary>
        /// On top of the base rules, a scoped meta class with a context keeps its last incoming
        /// connection while its first output connector still has connections. A scope chain cannot
        /// be cut above an element that has children.
        /// </summary>
        protected override bool RemovalAllowed(ConnectionViewModel connection)
        {
            //check for base connection rules
            if (base.RemovalAllowed(connection))
            {
                //special rule: check I AM last connection because I want two connections one to the context and one as a scope path
                //in element dependency there is no such rule, it is the fastest way to let the user connect scopes to an existing On-Perspective

                //Preprocessor: Disable removal of the last element of a scope chain if scopes do exist. Example: MetaClassB <- MetaClassC (last element) < some relations
                if ((connection.To?.Element as ScopedMetaClassViewModel)?.SmartModel?.Context != null && 
                    connection.To.Connections.Count == 1 &&
                    connection.To.Element.OutputConnectors[0].Connections.Count > 0)
                {
                    return false;
                }

                //okay
                return true;
            }
            return false;
        }

        #endregion

        #region external manipulation

        /// <summary>
        /// Adds a child with empty scope to a parent element and positions it.
        /// Caution: be sure the new element is not already bound
        /// Caution: be sure the parent element exists in the toplevel of the diagram and is the native parent of its element-tree
        /// </summary>
        /// <param name="parent">The parent for the child</param>
        /// <param name="child">Child object (context, queries or for instance classifications, where usually a scope path is built)</param>
        public void AddChild(SmartModelViewModel parent, SmartModelViewModel child)
        {
            if (child != null)
            {
                child.X = parent.X + Properties.ApplicationGraph.Default.ScopeOffset;
                // Children stack below the parent, half a ScopeOffset per connection already on
                // its first output. With ScopeOffset 200 and two connections, the child goes to
                // parent.Y + 200. parent must not be null.
                child.Y = parent.Y + parent.OutputConnectors[0].Connections.Count*Properties.ApplicationGraph.Default.ScopeOffset/2;

                bool isnew;
                OnElementDropped(child, out isnew, true);

                //now connect if not done native
                if (!isnew)
                {
                    // A default connection is made only when OnElementDropped reports isnew as
                    // false.
                    parent.CreateDefaultConnection(child);
                }
            }
        }

        #endregion

        #region extendable perspective connections

        public override ConnectionViewModel GetConnectionInstance(OutputConnectorViewModel from)
        {
            // Connections started from a scoped meta class are ScopeConnectionViewModels; every
            // other source gets the base type.
            lock (ConnectionLock)
            {
                if (from.Element is ScopedMetaClassViewModel)
                    return new ScopeConnectionViewModel(from) {Worksheet = this};
            }
            return base.GetConnectionInstance(from);
        }

        protected override ConnectionViewModel CreateConnectionViewModel(OutputConnectorViewModel output, InputConnectorViewModel input, object arg = null)
        {
            // The extra argument is used only for scoped meta class outputs and is not passed to
            // the base implementation.
            if (output.Element is ScopedMetaClassViewModel)
            {
                if (arg is SMScopedConnection)
                {
                    return new ScopeConnectionViewModel(output, input, (SMScopedConnection)arg) { Worksheet = this };
                }
                else
                {
                    return new ScopeConnectionViewModel(output, input) { Worksheet = this };
                }
            }
            else return base.CreateConnectionViewModel(output, input);
        }

        #endregion

        #region callbacks

        protected override bool OnBeforeConnect(ConnectionViewModel connection, InputConnectorViewModel target, out string message)
        {
            // Runs only when the base rules pass. A target that is already connected and wraps a
            // context scope accepts only sources in the same context: a ContextViewModel itself,
            // or a ScopedMetaClassViewModel's context. Any other source counts as no context and
            // is refused.
            if (base.OnBeforeConnect(connection, target, out message))
            {
                //Special rule for scopes, they refer to a context and this must be unique by rule
                if (target.IsConnected && target.Element is SmartModelViewModel && ((SmartModelViewModel) target.Element).SmartModel is ISMContextScope)
                {
                    //current context is empty or equal context to connect to
                    var ctx = ((ISMContextScope)((SmartModelViewModel) target.Element).SmartModel).Context;
                    SMContext ctx2 = null;
                    var elementFrom = connection.From.Element as SmartModelViewModel;
                    if (elementFrom is ContextViewModel)
                    {
                        ctx2 = elementFrom.SmartModel as SMContext;
                    }
                    else if (elementFrom is ScopedMetaClassViewModel)
                    {
                        ctx2 = ((ScopedMetaClassViewModel)elementFrom).SmartModel.Context;
                    }
                    // A target scope whose context is null accepts any source.
                    if (ctx != null && !ctx.Equals(ctx2))
                    {
                        message = "This Scope is already connected to a different context!";
                        return false;
                    }
                }

                //self reference
                if (target.Element == connection.From.Element)
                {
                    (target.Element as ScopedMetaClassViewModel).HasRecursiveConnection = true;
                    // Connecting an element to itself never adds a connection. It turns on
                    // HasRecursiveConnection and returns false with this message.
                    message = "Activated self-reference!";
                    return false;
                }

                //yes everything okay
                return true;
            }
            return false;
        }

        protected override ElementViewModel CreateViewModel(SMObject model, Source source)
        {
            // Only applications, contexts and scoped meta classes are handled; any other model
            // gives null.
            ElementViewModel vm = null;
            if (model is SMApplication)
            {
                vm = new ApplicationViewModel(source, model as SMApplication, this);
            }
            else if (model is SMContext)
            {
                vm = new ContextViewModel(source, model as SMContext, this);
            }
            else if (model is SMScopedMetaClass)
            {
                vm = new ScopedMetaClassViewModel(source, model as SMScopedMetaClass, this);
            }
            return vm;
        }

        public override async Task<bool> ImportSituation()
        {
            if (ImportFileName != null)
            {
                //should be called to avoid recognition by modifying the canvas
                Guid token = AddBusyToken("ImportSituation");

                //confirm deletion
                CleanCanvas();

                // The busy token is taken before the canvas is cleared and released only in the
                // continuation's finally. It covers the clear, the import and the display.
                CancellationToken? cancelToken = FetchCancellationToken();

                //start the importer
                return await Task.Factory.StartNew<Situation>(() =>
                {
                    // The spreadsheet is read on a thread pool task, off the UI thread.
                    var importer = new OleDBSmartModelImporter(ImportFileName);
                    return importer.BuildSmartModelSituation();
                })
                    .ContinueWith(async ret =>
                    {
                        try
                        {
                            //reset ImportFileName
                            ImportFileName = null;
                            // ImportFileName is cleared before the display starts. ret.Result
                            // rethrows an importer failure wrapped in AggregateException, and the
                            // finally still releases the token.
                            await ShowSituation(ret.Result, Source.UNKNOWN, cancelToken);
                        }
                        finally
                        {
                            RemoveBusyToken(token);
                        }
                        return true;
                    }).Unwrap();
            }
            else SmartModelerUIService.PostSmartMessage(this, "File format not recognized", SmartModelerUIService.SmartMessageItemType.Message);

            return false;
        }

        protected override WorksheetViewModel GetNewWorksheetInstance(string title)
        {
            // The class is exported NonShared, so each IoC.Get returns a new graph; it is given
            // this graph's parent.
            var appGraph = IoC.Get<ApplicationGraphViewModel>();
            appGraph.WorksheetName = title;
            appGraph.Parent = Parent;
            return appGraph;
        }

        public override Predicate<SMObject> GetFilterPredicate()
        {
            // Null gives false; a model of any listed type is accepted.
            return model => (model != null && (model is SMScopedMetaClass || model is SMScopedQuery || model is SMApplication || model is SMContext || model is SMClassification) && ThreadSafeElementsCopy.Find(element => model.SoftEquals((element as SmartModelViewModel)?.SmartModel)) == null) || model is SMScopedMetaClass || model is SMScopedMetaProperty || model is SMScopedQuery || model is SMScopedQueryItem || model is SMScopedInstance || model is SMInstance || model is SMApplication || model is SMContext || model is SMClassification || model is SMMetaClass ||
                   model is SMQuery || model is SMMetaProperty || model is SMSelectiveList || model is SMSelectiveItem || model is SMUnit || model is SMUnitItem || model is SMRelation;
        }

        protected override void OnSettingsRequested()
        {
            SmartModelerUIService.NavigateToSettings(typeof (ApplicationGraphSettingsViewModel));
        }

        #endregion

        #region commands

        Task ICommandHandler<UpdateContextCommandDefinition>.Run(Command command)
        {
            OnContextUpdateRequested();

            return TaskUtility.Completed;
        }

        protected virtual void OnContextUpdateRequested()
        {
            //only possible for a context element
            ElementViewModel ctx = SelectedElements.FirstOrDefault();
            if (ctx != null)
            {
                if (ctx is ContextViewModel)
                    (ctx as ContextViewModel)?.Update();
            }
        }

        void ICommandHandler<UpdateContextCommandDefinition>.Update(Command command)
        {
            // Enabled when any selected element is a context; Run acts on the first selected
            // element only.
            command.Enabled = SelectedElements.OfType<ContextViewModel>().FirstOrDefault() != null;
        }

        Task ICommandHandler<EditScopedObjectCommandDefinition>.Run(Command command)
        {
            OnEditScopedObjectRequested();

            return TaskUtility.Completed;
        }

        void ICommandHandler<EditScopedObjectCommandDefinition>.Update(Command command)
        {
            // Enabled when any selected element is a scoped meta class; the edit acts on the first
            // selected element only.
            command.Enabled = SelectedElements.OfType<ScopedMetaClassViewModel>().FirstOrDefault() != null;
        }

        protected virtual void OnEditScopedObjectRequested()
        {
            ElementViewModel scopeobj = SelectedElements.FirstOrDefault();
            if (scopeobj != null)
            {
                var scopemc = scopeobj as ScopedMetaClassViewModel;
                if (scopemc != null)
                {
                    // Only a scoped meta class with a SubjectMetaClass opens an editor, and that
                    // class is cast to SMMetaClass.
                    var originClass = scopemc.SmartModel.SubjectMetaClass;

                    if (originClass != null)
                    {
                        var inheritanceGraphViewModel = IoC.Get<InheritanceGraphViewModel>();

                        //open new inheritance graph with this metaclass only
                        inheritanceGraphViewModel.WorksheetName = $"{scopeobj.Name}{ExtensionBrain.GetExtensionFromSMObject(CYVIVEX.SmartModelling.Common.CommonAccess.SmartModelFactory.CreateMetaClassSmartModel())}";
                        // The name is set before the document opens: the element's name plus the
                        // file extension used for meta class models.
                        IoC.Get<IShell>().OpenDocument(inheritanceGraphViewModel);

                        //create viewmodel
                        var vm = new MetaClassViewModel(scopemc.Source, (SMMetaClass) originClass, inheritanceGraphViewModel);
                        // The meta class element belongs to the new inheritance graph, not to this
                        // one, and keeps the scoped element's source.
                        vm.IsNew = true;
                        //and simulate a dropping event
                        inheritanceGraphViewModel.OnElementDropped(vm, preventEvents:true);
                    }
                }
            }
        }
        #endregion

        #region drag and drop

        public Type DataType => typeof (IDragable);
        public string DataFormat => null;

        public bool PostCheckData(object data)
        {
            // Any non-null payload passes; Drop ignores payloads it does not handle.
            return data != null;
        }

        public void TargetLeft()
        {
        }

        public void Drop(object sender, object data, int index = -1, double x = 0.0, double y = 0.0)
        {
            ElementViewModel elementVM = null;
            //insert new element from toolbox
            if (data is ToolboxItem)
            {
                var item = (ToolboxItem) data;
                if (item.ItemType == typeof(ApplicationViewModel))
                {
                    elementVM = new ApplicationViewModel(Source.UNKNOWN, this, x, y);                   
                }
                else if (item.ItemType == typeof (ContextViewModel))
                {
                    elementVM = new ContextViewModel(Source.UNKNOWN, this, x, y);
                }
                else if (item.ItemType == typeof (ClassificationViewModel))
                {
                    elementVM = new ClassificationViewModel(Source.UNKNOWN, this, x, y);
                }
                else if (item.ItemType == typeof (MetaClassViewModel))
                {
                    // A MetaClassViewModel toolbox item becomes a ScopedMetaClassViewModel, the
                    // same as the scoped item.
                    elementVM = new ScopedMetaClassViewModel(Source.UNKNOWN, this, x, y);
                }
                else if (item.ItemType == typeof (ScopedMetaClassViewModel))
                {
                    elementVM = new ScopedMetaClassViewModel(Source.UNKNOWN, this, x, y);
                }
                else if (item.ItemType == typeof (Elements.RemarkViewModel))
                {
                    elementVM = new Elements.RemarkViewModel(this, x, y);
                }
                else if (item.ItemType == typeof (QueryViewModel))
                {
                    elementVM = new QueryViewModel(Source.UNKNOWN, this, x, y);
                }
                else if (item.ItemType == typeof (ScopedQueryViewModel))
                {
                    elementVM = new ScopedQueryViewModel(Source.UNKNOWN, this, x, y);
                }
                if (elementVM != null)
                {
                    // Toolbox elements start with Source.UNKNOWN and no model from the picker, and
                    // are always marked new.
                    elementVM.IsNew = true;
                    OnElementDropped(elementVM, true);
                }
            }
            //insert from picker
            if (data is PickerItemViewModel)
            {
                var model = (PickerItemViewModel) data;
                if (model.SmartModel is SMApplication)
                {
                    // Picker models are wrapped as clones, keeping the picker item's source.
                    elementVM = new ApplicationViewModel(model.Source, (SMApplication) model.SmartModel.Clone(), this, x, y);
                }
                else if (model.SmartModel is SMContext)
                {
                    elementVM = new ContextViewModel(model.Source, (SMContext) model.SmartModel.Clone(), this, x, y);
                }
                else if (model.SmartModel is SMClassification)
                {
                    elementVM = new ClassificationViewModel(model.Source, (SMClassification) model.SmartModel.Clone(), this, x, y);
                }
                else if (model.SmartModel is SMMetaClass)
                {
                    // A plain meta class from the picker is wrapped in a new scoped meta class; of
                    // the picker cases, only this one is marked IsNew.
                    var item = CYVIVEX.SmartModelling.Common.CommonAccess.SmartModelFactory.CreateScopedMetaClassSmartModel(model.SmartModel.Clone() as SMMetaClass);
                    elementVM = new ScopedMetaClassViewModel(model.Source, item, this, x, y) {IsNew = true};
                }
                else if (model.SmartModel is SMQuery)
                {
                    elementVM = new QueryViewModel(model.Source, (SMQuery)model.SmartModel.Clone(), this, x, y);
                }
                else if (model.SmartModel is SMScopedMetaClass)
                {
                    elementVM = new ScopedMetaClassViewModel(model.Source, model.SmartModel.Clone() as SMScopedMetaClass, this, x, y);
                }
                else if (model.SmartModel is SMScopedQuery)
                {
                    elementVM = new ScopedQueryViewModel(model.Source, model.SmartModel.Clone() as SMScopedQuery, this, x, y);
                }
                // Unsupported picker models are ignored, and data that is neither a toolbox nor a
                // picker item does nothing.
                if (elementVM != null) OnElementDropped(elementVM, true);
            }
        }

        #endregion
    }
}
