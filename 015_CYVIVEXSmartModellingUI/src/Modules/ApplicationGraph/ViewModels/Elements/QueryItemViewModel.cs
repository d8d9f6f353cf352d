/*
 * Wraps one query item model so its link, operator and filter value can be edited and bound. Each
 * setter writes straight to the model and then calls FireChanged. Refresh runs the base refresh
 * and then raises change notifications for all three properties. The item can also be dragged, and
 * it advertises itself by the drag interface and by its own runtime type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.SmartModelling.Common.Attributes;
using static CYVIVEX.SmartModelling.Common.CommonAccess;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements
{
	public class QueryItemViewModel : SmartModelViewModel, IDragable
	{
		public void Remove(object i)
		{
		}

		/// <summary>
		/// A new list is built on every read. GetType returns the runtime type, so a subclass
		/// reports its own type, not QueryItemViewModel.
		/// </summary>
		public List<Type> DataType
		{
			get
			{
				List<Type> ls = new List<Type>();
				ls.Add(typeof (IDragable));
				ls.Add(GetType());
				return ls;
			}
		}

		public QueryItemViewModel()
		{
			// A new item starts with a fresh Guid, empty strings and a null last argument.
			SmartModel = SmartModelFactory.CreateQueryItemSmartModel(Guid.NewGuid(), "", "", "", null);
		}
		
		public QueryItemViewModel(SMQueryItem queryItem)
		{
			SmartModel = queryItem;
		}
		
		#region SmartModelProperties

		[Inspectable]
		[Category("Query Item")]
		public string Link
		{
			get
			{
				// The getters return null when no model is set. The setters dereference
				// SmartModel, so they need one.
				return SmartModel?.Link;
			}
			set
			{
				SmartModel.Link = value;
				FireChanged(() => Link);
			}
		}
		
		[Inspectable]
		[Category("Query Item")]
		public string Operator
		{
			get
			{
				return SmartModel?.Operator;
			}
			set
			{
				SmartModel.Operator = value;
				FireChanged(() => Operator);
			}
		}
		
		[Inspectable]
		[Category("Query Item")]
		public object FilterValue
		{
			get
			{
				return SmartModel?.FilterValue;
			}
			set
			{
				SmartModel.FilterValue = value;
				FireChanged(() => FilterValue);
			}
		}
		
		#endregion SmartModelProperties

		/// <summary>
		/// The base model is cast to SMQueryItem, so a model of any other type reads as null here.
		/// </summary>
		public new SMQueryItem SmartModel
		{
			get
			{
				return base.SmartModel as SMQueryItem;
			}
			set
			{
				base.SmartModel = value;
			}
		}

		public override void Refresh()
		{
			base.Refresh();
			RaisePropertyChanged(() => Link);
			RaisePropertyChanged(() => Operator);
			RaisePropertyChanged(() => FilterValue);
		}
	}
}
