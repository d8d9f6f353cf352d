/*
 * Shows a query as a worksheet node that has one RESULT output connector, the instances the query
 * yields and the query items it filters by. Instance view models are matched to the model by
 * UBIKID in UpdateInstanceViewModels. AddInstance and RemoveInstance call it after they change the
 * filter class's instance list and before they queue a change log on the worksheet. Instances
 * stays empty until OnInitialized has run, so initialization must finish before any instance view
 * models are built. Extended detail loading fills in the filter class when its direct dependencies
 * have not been loaded yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using static CYVIVEX.SmartModelling.Common.CommonAccess;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.SmartModels;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.Services;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;
using CYVIVEX.SmartModelling.Common.Models.ACM;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements
{
	[DataContract(IsReference=true)]
	[ToolboxItem(typeof(ApplicationGraphViewModel), "Query", "Others", "pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
	public class QueryViewModel : SmartModelViewModel, IInstancesViewModel
	{
		#region SmartModel Properties

		/// <summary>
		/// This collection object is reused across reads of QueryItems, but it is cleared and
		/// refilled on each read.
		/// </summary>
		BindableCollection<QueryItemViewModel> _queryItems = null;

		/// <summary>
		/// Set by OnInitialized. Until then, Instances hands out empty collections that are not
		/// stored.
		/// </summary>
		private volatile bool _initialized = false;

		#endregion SmartModel Properties

		public QueryViewModel(Source source, WorksheetViewModel relationGraph, double x, double y)
			:base(source, relationGraph, x, y)
		{
			SmartModel = SmartModelFactory.CreateQuerySmartModel(Guid.NewGuid(), "", "", "", null);
		}
		
		public QueryViewModel(Source source, SMQuery query, WorksheetViewModel relationGraph, double x = 0, double y = 0)
			:base(source, relationGraph, x, y)
		{
			SmartModel = query;
		}
		
		public override void Initialize()
		{
			base.Initialize();
			IsVisible = true;

			// Each call adds a new output connector labelled RESULT and selects it.
			AddChildrenConnector().IsSelected = true;
		}

		protected override void OnInitialized()
		{
			base.OnInitialized();
			_initialized = true;
		}

		protected override async Task InternalLoadExtendedDetails(SmartModelChangeLog changes, CancellationToken? cancelToken)
		{
			await base.InternalLoadExtendedDetails(changes, cancelToken);
			var qry = SmartModel;

			// Details are loaded only when the filter class's direct dependencies are not yet
			// specified. If the service returns null, the existing filter class is kept.
			if (qry != null && qry.FilterClass != null && !qry.FilterClass.AreDirectDependenciesSpecified)
			{
				qry.FilterClass = SmartModelerObjectService.LoadDetails(SmartModel.FilterClass) ?? SmartModel.FilterClass;
			}
		}

		public SmartModelChangeLog LoadInstances()
		{
			// Instances are loaded only for the CYVIVEX_ENVIRONMENT source; any other source yields
			// an empty log.
			var changes = new SmartModelChangeLog(true);

			if (Source == Source.CYVIVEX_ENVIRONMENT)
			{
				var instances = SmartModelerObjectService.LoadInstances(SmartModel);
				changes.AddRange(instances.Select(i => new SmartModelChange(i, Added.Instance)));
			}
			
			return changes;
		}

		#region Collection Methods

		/// <summary>
		/// Adds the instance model to the filter class, attaches the view model to this worksheet
		/// and rebuilds the instance view models. When there is a worksheet, it then queues one log
		/// with three kinds of entry: the filter class as DependencyAdded, the instance as Added
		/// and each of its properties as Added. mergeLocal is passed through unchanged.
		/// </summary>
		public void AddInstance(InstanceViewModel ivm, bool mergeLocal=false)
		{
			SmartModel.FilterClass.Instances.Add(ivm.SmartModel);
			ivm.Worksheet = Worksheet;
			var inst = ivm.SmartModel;

			UpdateInstanceViewModels();

			if (Worksheet != null)
			{
				SmartModelChangeLog changes = new SmartModelChangeLog(true);
				changes.Add(SmartModel.FilterClass, DependencyAdded.Instance);
				changes.Add(inst, Added.Instance);
				changes.AddRange(inst.Properties.Select(p => new SmartModelChange(p, Added.Instance)));
				Worksheet.QueueChanges(changes, mergeLocal);
			}
		}

		/// <summary>
		/// Works like AddInstance in reverse, logging DependencyRemoved for the filter class and
		/// Removed for the instance and its properties. The view model's Worksheet is not touched.
		/// </summary>
		public void RemoveInstance(InstanceViewModel ivm, bool mergeLocal=false)
		{
			SmartModel.FilterClass.Instances.Remove(ivm.SmartModel);
			var inst = ivm.SmartModel;

			UpdateInstanceViewModels();

			if (Worksheet != null)
			{
				SmartModelChangeLog changes = new SmartModelChangeLog(true);
				changes.Add(SmartModel.FilterClass, DependencyRemoved.Instance);
				changes.Add(inst, Removed.Instance);
				changes.AddRange(inst.Properties.Select(p => new SmartModelChange(p, Removed.Instance)));
				Worksheet.QueueChanges(changes, mergeLocal);
			}
		}

		#endregion Collection Methods

		#region SmartModel Properties

		public new SMQuery SmartModel
		{
			get
			{
				return base.SmartModel as SMQuery;
			}
			set
			{
				base.SmartModel = value;
			}
		}

		/// <summary>
		/// Rebuilt from SmartModel.QueryItems on every read. Each read therefore creates new
		/// QueryItemViewModel objects, and state held by earlier ones is lost. The collection is
		/// empty when SmartModel is null.
		/// </summary>
		public BindableCollection<QueryItemViewModel> QueryItems
		{
			get
			{
				if(_queryItems == null)
					_queryItems = new BindableCollection<QueryItemViewModel>();
				
				_queryItems.Clear();
				if(SmartModel != null)
				{
					foreach(var queryItem in SmartModel.QueryItems)
					{
						_queryItems.Add(new QueryItemViewModel(queryItem));
					}
				}
				return _queryItems;
			}

		}

		public SMMetaClass MetaClass
		{
			get
			{
				return SmartModel?.FilterClass;
			}
		}
		
		public byte[] FilterClassIcon
		{
			get
			{
				return SmartModel?.FilterClass?.Icon;
			}
		}

		#region Instances

		/// <summary>
		/// Created by the first call to UpdateInstanceViewModels.
		/// </summary>
		private volatile object _instanceLock;
		private BindableCollection<InstanceViewModel> _instances = null;
		/// <summary>
		/// Maps each instance's UBIKID to its view model, so updates can reuse existing view
		/// models.
		/// </summary>
		private Dictionary<Guid, InstanceViewModel> _instanceMap = null;
		public BindableCollection<InstanceViewModel> Instances
		{
			get
			{
				// Before initialization, each read returns a new empty collection and never
				// touches _instances.
				if (_initialized)
				{
					if (_instances == null)
					{
						UpdateInstanceViewModels();
					}
					return _instances;
				}
				else
				{
					return new BindableCollection<InstanceViewModel>();
				}
			}
		}

		/// <summary>
		/// Brings _instances in line with SmartModel.Instances while holding the lock. For example,
		/// if view models exist for A and B and the model now holds B and C, B is reused and
		/// refreshed, a view model is created for C, and A is dropped from both the collection and
		/// the map. With no model, the collection and the map are both emptied.
		/// </summary>
		public void UpdateInstanceViewModels()
		{
			lock (_instanceLock ?? (_instanceLock = new object()))
			{
				if (_instances == null)
				{
					_instances = new BindableCollection<InstanceViewModel>();
					_instanceMap = new Dictionary<Guid, InstanceViewModel>();
					// Raised on first creation so that bindings which read an empty placeholder
					// pick up the stored collection.
					RaisePropertyChanged(() => Instances);
				}

				if (SmartModel != null)
				{
					var add = new List<InstanceViewModel>();
					// Starts with every current view model. Each one matched below is taken out,
					// so whatever remains no longer exists in the model.
					var remove = new List<InstanceViewModel>(_instances);
					var instances = new List<SMInstance>(SmartModel.Instances);

					foreach (var inst in instances)
					{
						InstanceViewModel ivm;

						// Instance is in current map
						if (_instanceMap.TryGetValue(inst.UBIKID, out ivm))
						{
							remove.Remove(ivm);
							ivm.SetSourceWithoutReloadingDetails(Source);  // Forced because property values have not been loaded at this stage
							ivm.SmartModel = inst;

							ivm.ParentViewModel = this;
							ivm.Worksheet = Worksheet;
							ivm.Refresh();
						}

						// New Instances
						else
						{
							ivm = new InstanceViewModel(Source, this, inst, Worksheet);
							add.Add(ivm);
							_instanceMap.Add(inst.UBIKID, ivm);
						}
					}

					// Additions are applied before removals. The map entries of removed view
					// models are then deleted by their model's UBIKID.
					_instances.AddRange(add);
					_instances.RemoveRange(remove);
					remove.ForEach(ivm => _instanceMap.Remove(ivm.SmartModel.UBIKID));
					remove.Clear();
				}
				else
				{
					_instances.Clear();
					_instanceMap.Clear();
				}
			}
		}

		#endregion Instances

		#endregion SmartModel Properties
		
		#region Methods
		
		public override void Refresh()
		{
			base.Refresh();
			NotifyOfPropertyChange(() => MetaClass);
			NotifyOfPropertyChange(() => FilterClassIcon);
			NotifyOfPropertyChange(() => QueryItems);
		}
		
		/// <summary>
		/// Two QueryViewModels are equal when their SmartModels are equal. The result is false if
		/// this SmartModel is null, or if the argument is null or not a QueryViewModel.
		/// </summary>
		public override bool Equals(object obj)
		{	
			if(this.SmartModel == null || obj == null)
				return false;

			if(!(obj is QueryViewModel))
				return false;

			return this.SmartModel.Equals(((QueryViewModel)obj).SmartModel);
		}
		
		#endregion Methods
		
		#region Collection Methods

		protected OutputConnectorViewModel AddChildrenConnector()
		{
			var children = new ChildrenConnectorViewModel(this, "RESULT");
			OutputConnectors.Add(children);

			return children;
		}
		#endregion Collection Methods
	}
}
