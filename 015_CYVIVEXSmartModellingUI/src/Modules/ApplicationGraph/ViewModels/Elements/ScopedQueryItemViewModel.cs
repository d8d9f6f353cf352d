/*
 * Wraps one scoped query item model so its ACM status, order ID and priority can be edited and
 * bound. Each setter writes through to the model and then calls FireChanged. ACMStatus and OrderID
 * carry the Inspectable attribute and a category, but Priority has neither. Refresh raises change
 * notifications for all three properties. The item can be dragged, and it advertises the drag
 * interface and its own runtime type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CYVIVEX.SmartModelling.Common.Attributes;
using static CYVIVEX.SmartModelling.Common.CommonAccess;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.Common.SmartModels.Delta;
using CYVIVEX.SmartModelling.UI.Common.DragDrop;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements
{
	[CYVIVEX.WPF.Gemini.Modules.Toolbox.ToolboxItem(typeof(ApplicationGraphViewModel), "QueryItem", "Others", @"pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
	public class ScopedQueryItemViewModel : SmartModelViewModel, IDragable
	{
		/// <summary>
		/// A new list is built on every read, holding the drag interface and the runtime type.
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
		
		public void Remove(object i)
		{
		}
		
		#region SmartModelProperties
		
		[Inspectable]
		[Category("Visibility")]
		public SMACMStatus ACMStatus
		{
			get
			{
				// These getters read SmartModel without a null check, so a model must be set
				// before any property is read.
				return SmartModel.ACMStatus;
			}
			set
			{
				SmartModel.ACMStatus = value;
				FireChanged(() => ACMStatus);
			}
		}

		[Inspectable]
		[Category("Property")]
		public int OrderID
		{
			get
			{
				return SmartModel.OrderID;
			}
			set
			{
				SmartModel.OrderID = value;
				FireChanged(() => OrderID);
			}
		}
		
		public int Priority
		{
			get
			{
				return SmartModel.Priority;
			}
			set
			{
				SmartModel.Priority = value;
				FireChanged(() => Priority);
			}
		}
		
		#endregion SmartModelProperties
		
		/// <summary>
		/// The base model is cast to SMScopedQueryItem, so a model of any other type reads as null.
		/// </summary>
		public new SMScopedQueryItem SmartModel
		{
			get
			{
				return base.SmartModel as SMScopedQueryItem;
			}
			set
			{
				base.SmartModel = value;
			}
		}
		
		/// <summary>
		/// Raises notifications only for the three item properties.
		/// </summary>
		public override void Refresh()
		{
			NotifyOfPropertyChange(() => OrderID);
			NotifyOfPropertyChange(() => Priority);
			NotifyOfPropertyChange(() => ACMStatus);
		}
	}
}
