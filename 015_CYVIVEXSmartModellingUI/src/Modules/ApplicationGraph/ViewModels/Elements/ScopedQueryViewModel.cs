/*
 * Shows a scoped query as a graph node with one parent input connector and one children output
 * connector, both labelled with an arrow. Item view models are built from the model on first read
 * and cached until Refresh discards them. Extended detail loading fills in the filter class when
 * needed. It also records the query and its filter class as added in the change log the caller
 * passes in. ToggleQueryItemSelect hands the first selected item to the UI service as the selected
 * object.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using static CYVIVEX.SmartModelling.Common.CommonAccess;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.Compiler;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements
{
	[DataContract(IsReference=true)]
	public class ScopedQueryViewModel : ScopedElementViewModel<SMScopedQuery, SMQuery>
	{
		public ScopedQueryViewModel(Source source, ApplicationGraphViewModel relationGraph, double x, double y)
			:base(source, relationGraph, x, y)
		{
			// A new node wraps a freshly created query (new Guid, empty strings) in a new scoped
			// query whose second argument is null.
			SmartModel = SmartModelFactory.CreateScopedQuerySmartModel(SmartModelFactory.CreateQuerySmartModel(Guid.NewGuid(), "", "", "", null), null);
		}
		
		public ScopedQueryViewModel(Source source, SMScopedQuery query, ApplicationGraphViewModel relationGraph, double x = 0, double y = 0)
			:base(source, relationGraph, x, y)
		{
			SmartModel = query;
		}

		public override void Initialize()
		{
			base.Initialize();
			
			IsVisible = true;

			// Every initialization adds both connectors and selects them, parent first.
			AddParentConnector().IsSelected = true;
			AddChildrenConnector().IsSelected = true;
		}

		protected override async Task InternalLoadExtendedDetails(SmartModelChangeLog changes, CancellationToken? cancelToken)
		{
			await base.InternalLoadExtendedDetails(changes, cancelToken);

			if (SmartModel != null)
			{
				var query = SmartModel.SMObject;

				// Details are loaded only when the filter class's direct dependencies are not yet
				// specified. If the service returns null, the current filter class is kept.
				if (query != null && query.FilterClass != null && !query.FilterClass.AreDirectDependenciesSpecified)
				{
					query.FilterClass = SmartModelerObjectService.LoadDetails(query.FilterClass) ?? query.FilterClass;
				}

				if (query != null)
				{
					// When there is a query, both the query and its filter class are logged as
					// Added in the caller's log.
					changes.Add(query, Added.Instance);
					changes.Add(query.FilterClass, Added.Instance);
				}
			}	
		}

		#region Collection Methods

		protected InputConnectorViewModel AddParentConnector()
		{
			var parent = new ParentConnectorViewModel(this, "-->");
			// Connection changes on the parent connector are passed on to
			// OnInputConnectorConnectionChanged.
			parent.SourceChanged += (sender, e) => OnInputConnectorConnectionChanged(sender, e);
			InputConnectors.Add(parent);

			return parent;
		}

		protected OutputConnectorViewModel AddChildrenConnector()
		{
			var children = new ChildrenConnectorViewModel(this, "-->");
			OutputConnectors.Add(children);

			return children;
		}
		#endregion Collection Methods

		#region SmartModel Properties

		public new SMScopedQuery SmartModel
		{
			get
			{
				return base.SmartModel as SMScopedQuery;
			}
			set
			{
				base.SmartModel = value;
			}
		}

		#endregion SmartModel Properties

		public override void Refresh()
		{
			// The cache is cleared before the notification, so readers get item view models
			// rebuilt from the current model, and earlier selections are lost.
			_scopedQueryItems = null;
			RaisePropertyChanged(() => ScopedQueryItems); 
			base.Refresh();
		}
		
		public void ToggleQueryItemSelect()
		{
			// Takes the first selected item. If none is selected, the UI service's selected object
			// is left unchanged.
			var x = ScopedQueryItems.FirstOrDefault(a => a.IsSelected);
			
			if(x != null)
				SmartModelerUIService.SelectedObject = x;
		}
		
		private BindableCollection<ScopedQueryItemViewModel> _scopedQueryItems;

		/// <summary>
		/// The model's items wrapped in view models, kept until Refresh so their selection survives
		/// between reads. Empty when SmartModel is null.
		/// </summary>
		public BindableCollection<ScopedQueryItemViewModel> ScopedQueryItems
		{
			get
			{
				if(_scopedQueryItems != null)
					return _scopedQueryItems;
				var ls = _scopedQueryItems = new BindableCollection<ScopedQueryItemViewModel>();
				if(SmartModel != null)
				{
					foreach(var x in SmartModel.ScopedQueryItems)
					{
						var y = new ScopedQueryItemViewModel();
						y.SmartModel = x;
						ls.Add(y);
					}
				}
				return ls;
			}
		}
		
		public override string TypeDescription
		{
			get
			{
				// The fixed description text for this node type.
				return "Query";
			}
		}
	}
}
