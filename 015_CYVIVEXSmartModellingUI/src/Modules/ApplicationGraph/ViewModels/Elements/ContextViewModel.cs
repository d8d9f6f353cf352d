/*
 * A toolbox element of the application graph that wraps an SMContext. Initialize adds four
 * connectors, and the two query checks look through the root-objects or infrastructure inputs for
 * a connection from a given query. Update asks the owning graph, under one cancellation token, to
 * recheck the context's children and its queries, and then refreshes the bindings.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;
using System.Collections.Generic;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements
{
    /// <summary>
    /// A context of an application: hangs off its application (input), holds its root scopes
    /// (output) and takes the root and infrastructure queries (inputs).
    /// </summary>
    [DataContract(IsReference = true)]
    [ToolboxItem(typeof(ApplicationGraphViewModel), "Context"
        , "ACM", "pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class ContextViewModel : SmartModelViewModel, IDragable
    {
        public ContextViewModel(Source source, ApplicationGraphViewModel relationGraph, double x, double y)
            : base(source, relationGraph, x, y)
        {
            // A new context gets a fresh id and empty texts rather than nulls, and is marked as
            // having its direct dependencies specified.
            SmartModel = new SMContext { UBIKID = Guid.NewGuid(), Name = "", Namespace = "", Description = "", AreDirectDependenciesSpecified = true };
        }

        public ContextViewModel(Source source, SMContext context, ApplicationGraphViewModel relationGraph, double x = 0, double y = 0)
            : base(source, relationGraph, x, y)
        {
            // Wraps the given model as it is; x and y default to the origin.
            SmartModel = context;
        }

        public override void Initialize()
        {
            base.Initialize();
            IsVisible = true;
            // Called after base.Initialize, so these connectors are appended after any that the
            // base class adds.
            InputConnectors.Add(new ApplicationConnectorViewModel(this, "APPLICATION"));
            InputConnectors.Add(new RootObjectsConnectorViewModel(this, "ROOT OBJECTS"));
            InputConnectors.Add(new InfrastructureConnectorViewModel(this, "INFRASTRUCTURE"));
            OutputConnectors.Add(new ChildrenConnectorViewModel(this, "SCOPES"));
        }

        public new SMContext SmartModel
        {
            get { return base.SmartModel as SMContext; }
            set { base.SmartModel = value; }
        }

        public bool HasRootQueryConnection(QueryViewModel query)
        {
            return HasConnectionFrom<RootObjectsConnectorViewModel>(query);
        }

        public bool HasInfraQueryConnection(QueryViewModel query)
        {
            return HasConnectionFrom<InfrastructureConnectorViewModel>(query);
        }

        private bool HasConnectionFrom<TConnector>(ElementViewModel element) where TConnector : InputConnectorViewModel
        {
            // From?. counts a connection with no source end as not from the element; with no
            // connector of that type the result is false.
            return InputConnectors.OfType<TConnector>().SelectMany(c => c.Connections).Any(c => c.From?.Element == element);
        }

        /// <summary>
        /// Shows the context's scopes and queries as the model holds them now.
        /// </summary>
        public void Update()
        {
            var graph = Worksheet as ApplicationGraphViewModel;
            // An element that is not on an application graph has nothing to recheck against.
            if (graph == null)
                return;
            // One token is fetched and shared by both checks, so they run under the same
            // cancellation.
            var token = graph.FetchCancellationToken();
            graph.CheckForContextChildren(this, token);
            graph.CheckForContextQueries(this, token);
            // Refresh comes last, so bindings reread the state after both checks.
            Refresh();
        }

        public List<Type> DataType
        {
            // A new list on each read, holding the drag interface and the runtime type, so a
            // subclass reports its own type.
            get { return new List<Type> { typeof(IDragable), GetType() }; }
        }

        public void Remove(object i)
        {
        }

        public override string TypeDescription
        {
            get { return "Context"; }
        }
    }
}
