/*
 * Filters the selective lists in meta definitions by user rights, and offers string-parameter web
 * operations that create, delete, read and update single contents. GetMetaDefinitionsV212 takes
 * the base definitions and keeps only those list items whose kernel item grants the session's
 * login more than no rights. It then drops lists left with no items and clears every meta property
 * reference to a dropped list. The Web* methods parse GUIDs from strings and build content
 * instances for the converted version. They route through the existing V212 create, update and
 * hierarchy-delta calls, and return Guid.Empty, false or null when any step fails. A property
 * update finds one value by GUID or tag name, converts the string by the value's type, and sends a
 * content that carries only that value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;
using CYVIVEX.Kernel;
using AccessRight = CYVIVEX.Kernel.UserRights;
using CYVIVEX.Content;
using System.ServiceModel.Description;
using System.Reflection;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service.Tool;
using System.Runtime.CompilerServices;
using System.ServiceModel.Web;

namespace CYVIVEX.Service
{
	public class CYVIVEXContent_V264 : CYVIVEXContent_V262, IUBIKWebContent_V264
	{
		protected override ServiceVersions ServiceVersion()
		{
			return ServiceVersions.V362;
		}
		/// <summary>
		/// Casts the integer to ServiceVersions only when the enum defines that value; any other
		/// number, negative or out of range, maps to Minimum.
		/// </summary>
		public static ServiceVersions ToVersion(int version)
		{
			if (System.Enum.IsDefined(typeof(ServiceVersions), version))
			{
				return (ServiceVersions)version;
			}
			return ServiceVersions.Minimum;
		}

		public override BCMetaDefinitions GetMetaDefinitionsV212(string appName, string contextName, string authentication, string version)
		{
			CYVIVEXSession session;
			// The session comes out of the base call so that rights filtering below can use that
			// session's login.
			BCMetaDefinitions result = base.GetMetaDefinitions(appName, contextName, authentication, ConvertVersion(version), out session);
			if (result != null && result.SelectiveLists != null)
			{
				SelectiveList[] originalLists = result.SelectiveLists;
				result.SelectiveLists = ApplyUserRightsOnSelectiveLists(result.SelectiveLists, appName, contextName, session, version);
				// Filtering only removes lists and never adds them, so a smaller count means at
				// least one list was dropped; the reference cleanup runs only in that case.
				if (originalLists != null && originalLists.Count() > result.SelectiveLists.Count())
				{
					RemoveRemovedSelListsFromMetaProps(originalLists, result);
				}
			}
			return result;
		}

		/// <summary>
		/// Checks each original list against the remaining lists by ID, and clears references for
		/// every original list that has no match; the cost is originals times remaining
		/// comparisons.
		/// </summary>
		private void RemoveRemovedSelListsFromMetaProps(SelectiveList[] originalLists, BCMetaDefinitions result)
		{
			foreach (SelectiveList originalList in originalLists)
			{
				bool stillContained = false;
				foreach (SelectiveList remainingList in result.SelectiveLists)
				{
					// Once a match sets the flag, the OR keeps it true for the rest of the inner
					// loop.
					stillContained = stillContained || remainingList.ID.Equals(originalList.ID);
				}
				if (!stillContained)
				{
					RemoveReferencesToSelectiveList(originalList, result);
				}
			}
		}

		/// <summary>
		/// Works in place on result. Every meta property in every definition that points at the
		/// removed list's ID has its SelectiveList set to null, so no property refers to a list
		/// that is missing from SelectiveLists.
		/// </summary>
		private void RemoveReferencesToSelectiveList(SelectiveList listToRemove, BCMetaDefinitions result)
		{
			if (listToRemove != null && result != null && result.Data != null)
			{
				foreach (MetaDefinition definition in result.Data)
				{
					foreach (MetaProperty property in definition.MetaProperties)
					{
						if (property.SelectiveList.HasValue && property.SelectiveList.Value.Equals(listToRemove.ID))
						{
							property.SelectiveList = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds a new array. A list with no kernel counterpart passes through with its items
		/// untouched. A kernel-backed list keeps only permitted items and is left out entirely when
		/// none remain. A null input yields an empty array.
		/// </summary>
		private SelectiveList[] ApplyUserRightsOnSelectiveLists(SelectiveList[] lists, string appName, string contextName, CYVIVEXSession session, string version)
		{
			List<SelectiveList> result = new List<SelectiveList>();
			if (lists != null)
			{
				// A null session gives a null login, which is still passed to the rights
				// evaluator.
				Login login = session != null ? session.Login : null;
				foreach (SelectiveList list in lists)
				{
					// The as-cast means an ID that resolves to anything other than a kernel
					// SelectiveList is treated as unknown, and that list is kept unfiltered.
					CYVIVEX.Kernel.SelectiveList cyvivexList = Environment.CYVIVEXDataFactory().ContentObject(list.ID) as CYVIVEX.Kernel.SelectiveList;
					if (cyvivexList == null)
					{
						result.Add(list);
					}
					else
					{
						SelectiveItem[] items = list.Items;
						// Items are detached before filtering; a list that ends with no permitted
						// items is not added to the result, so its cleared Items never reaches the
						// caller.
						list.Items = null;
						List<SelectiveItem> permittedItems = new List<SelectiveItem>();
						foreach (SelectiveItem item in items)
						{
							CYVIVEX.Kernel.SelectiveItem cyvivexItem = GetCyvivexSelectiveItem(cyvivexList, item);
							// An item with no matching kernel item is dropped.
							if (cyvivexItem != null)
							{
								ApplicationContext application = null;
								Context context = null;
								// Application and context are resolved for each item; if
								// resolution fails, no item is permitted, so every kernel-backed
								// list is dropped.
								if (GetApplicationAndContext(appName, contextName, out application, out context, new BCDataShipment()))
								{
									IEnumerable<DTO.V240.GroupRight> groupRights = cyvivexItem.CustomGroupRights(null);
									// The item's custom group rights (null when there are none)
									// are evaluated for the login; any right above None, for
									// example read, keeps the item.
									if (context.GetGroupRightsEvaluator().EvaluateRight(groupRights != null ? groupRights.ToArray() : null, login) > AccessRight.None)
									{
										permittedItems.Add(item);
									}
								}
							}
						}
						if (permittedItems.Count > 0)
						{
							list.Items = permittedItems.ToArray();
							result.Add(list);
						}
					}
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Returns the first kernel item whose value equals the DTO item's value, or null when the
		/// list, the item or its value is null or nothing matches.
		/// </summary>
		private CYVIVEX.Kernel.SelectiveItem GetCyvivexSelectiveItem(CYVIVEX.Kernel.SelectiveList list, SelectiveItem item)
		{
			if (list != null && item != null && item.GetValue() != null)
			{
				foreach (CYVIVEX.Kernel.SelectiveItem cyvivexItem in list.Items().OfType<CYVIVEX.Kernel.SelectiveItem>())
				{
					object value = cyvivexItem.Value;
					if (value != null)
					{
						// Kernel values that are objects are compared by their UID, so for
						// object-valued items the DTO value must hold that UID.
						if (value is BaseClass)
						{
							value = ((BaseClass)value).UID;
						}
						if (value.Equals(item.GetValue()))
						{
							return cyvivexItem;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns Guid.Empty when metaClassUID is not a GUID, when no content instance exists for
		/// the version, or when creation fails. Otherwise it creates an empty content with a new
		/// random UID under parentUID and returns the UID from the shipment data.
		/// </summary>
		public Guid WebCreateContent(string app, string context, string metaClassUID, string parentUID, string authentication, string version)
		{
			Guid metaClassID;
			if (Guid.TryParse(metaClassUID, out metaClassID))
			{
				// The version string is converted and then passed through ToVersion, so an
				// undefined version builds a Minimum-version instance.
				CyvivexContent content = Tool.DataFactory.CreateCyvivexContentInstance(ToVersion(ConvertVersion(version)));
				if (content != null)
				{
					content.UID = Guid.NewGuid();
					content.MetaClassID = metaClassID;
					BCDataShipment shipment = CreateSingleContentV212(app, context, parentUID, authentication, content, version);
					if (shipment != null && shipment.OK)
					{
						return shipment.Data.UID;
					}
				}
			}
			return Guid.Empty;
		}

		/// <summary>
		/// A delete is sent as an update that carries only the UID and IsDeleted = true; the method
		/// returns true only when the shipments report OK.
		/// </summary>
		public bool WebDeleteContent(string app, string context, string uid, string authentication, string version)
		{
			Guid contentID;
			if (Guid.TryParse(uid, out contentID))
			{
				CyvivexContent content = Tool.DataFactory.CreateCyvivexContentInstance(ToVersion(ConvertVersion(version)));
				if (content != null)
				{
					content.UID = contentID;
					content.IsDeleted = true;
					BCDataShipments shipments = UpdateContentListV212(app, context, authentication, new CyvivexContent[] { content }, version);
					return shipments != null && shipments.OK;
				}
			}
			return false;
		}

		/// <summary>
		/// A hierarchy delta with parent and child depth 0 starts at the content itself, so the
		/// first changed content is that item. Returns null when uid is not a GUID, the call fails,
		/// or nothing comes back.
		/// </summary>
		private CyvivexContent GetSingleContent(string app, string context, string uid, string authentication, string version)
		{
			Guid contentID;
			if (Guid.TryParse(uid, out contentID))
			{
				DTO.V211.HierarchyDeltaArguments args = new DTO.V211.HierarchyDeltaArguments();
				args.StartingPoint = new DTO.V211.HierarchyStartingPoint(contentID);
				args.ParentDepth = 0;
				args.ChildrenDepth = 0;
				DTO.V211.BCHierarchyDeltaShipments deltas = GetHierarchyDeltasV212(app, context, args, authentication, version);
				if (deltas != null && deltas.OK && deltas.ChangedContent.Length != 0)
				{
					return deltas.ChangedContent[0];
				}
			}
			return null;
		}

		public string[] WebGetDisplayValues(string app, string context, string uid, string authentication, string version)
		{
			CyvivexContent content = GetSingleContent(app, context, uid, authentication, version);
			if (content != null)
			{
				return content.DisplayStrings;
			}
			return null;
		}

		/// <summary>
		/// Returns null when the content or the property cannot be found.
		/// </summary>
		public string WebGetPropertyDisplayValue(string app, string context, string uid, string metaProperty, string index, string authentication, string version)
		{
			CyvivexContent content = GetSingleContent(app, context, uid, authentication, version);
			PropertyValue propertyValue;
			if (TryFetchPropertyValue(content, metaProperty, out propertyValue))
			{
				return propertyValue.DisplayValue;
			}
			return null;
		}

		/// <summary>
		/// Whether metaProperty parses as a GUID decides the match mode. A GUID-format string is
		/// matched against MetaPropertyID; any other string, such as "Name", must equal
		/// MetaPropertyTag.Name exactly (case-sensitive). The first match wins.
		/// </summary>
		private bool TryFetchPropertyValue(CyvivexContent content, string metaProperty, out PropertyValue propertyValue)
		{
			propertyValue = null;
			Guid metaPropertyID = Guid.Empty;
			bool isGuid = false;
			isGuid = Guid.TryParse(metaProperty, out metaPropertyID);
			if (content != null)
			{
				foreach (PropertyValue value in content.PropertyValues)
				{
					if (isGuid)
					{
						if (value.MetaPropertyID.Equals(metaPropertyID))
						{
							propertyValue = value;
							return true;
						}
					}
					else if (value.MetaPropertyTag.Name.Equals(metaProperty))
					{
						propertyValue = value;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Each type check is independent. Strings are set as given, and the other types go through
		/// their TryParse, which for DateTime and double uses the current culture. For example,
		/// "true" sets a bool? property, but "yes" fails to parse, leaves the value unchanged and
		/// returns false.
		/// </summary>
		private bool TrySetValueToProperty(PropertyValue propertyToEdit, string value, string validationTS)
		{
			bool valueSet = false;
			if (propertyToEdit is TypePropertyValue<string>)
			{
				propertyToEdit.SetValue(value);
				valueSet = true;
			}
			bool boolValue;
			if (propertyToEdit is TypePropertyValue<bool?> && bool.TryParse(value, out boolValue))
			{
				propertyToEdit.SetValue(boolValue);
				valueSet = true;
			}
			DateTime dateValue;
			if (propertyToEdit is TypePropertyValue<DateTime?> && DateTime.TryParse(value, out dateValue))
			{
				propertyToEdit.SetValue(dateValue);
				valueSet = true;
			}
			double doubleValue;
			if (propertyToEdit is TypePropertyValue<double?> && double.TryParse(value, out doubleValue))
			{
				propertyToEdit.SetValue(doubleValue);
				valueSet = true;
			}
			int intValue;
			if (propertyToEdit is TypePropertyValue<int?> && int.TryParse(value, out intValue))
			{
				propertyToEdit.SetValue(intValue);
				valueSet = true;
			}
			Guid guidValue;
			if (propertyToEdit is GuidPropertyValue && Guid.TryParse(value, out guidValue))
			{
				((GuidPropertyValue)propertyToEdit).Value = guidValue;
				valueSet = true;
			}
			GeoInformation geoValue;
			if (propertyToEdit is GeoPropertyValue && GeoInformation.TryParse(value, out geoValue))
			{
				((GeoPropertyValue)propertyToEdit).Value = new GeoData(geoValue);
				valueSet = true;
			}
			DateTime validationTimestamp;
			// The validation timestamp is applied only after a value was set, and only when the
			// timestamp parses.
			if (valueSet && !string.IsNullOrEmpty(validationTS) && DateTime.TryParse(validationTS, out validationTimestamp))
			{
				propertyToEdit.ValidationTS = validationTimestamp;
			}
			return valueSet;
		}

		/// <summary>
		/// Reads the current content and changes the located value in memory. It then submits an
		/// update that holds only the UID, the MetaClassID and that single value, so other
		/// properties are not sent. Returns false if lookup or conversion fails or no shipments
		/// come back.
		/// </summary>
		public bool WebUpdatePropertyValue(string app, string context, string uid, string metaProperty, string index, string value, string VTS, string authentication, string version)
		{
			CyvivexContent content = GetSingleContent(app, context, uid, authentication, version);
			PropertyValue propertyValue;
			if (TryFetchPropertyValue(content, metaProperty, out propertyValue) && propertyValue != null && TrySetValueToProperty(propertyValue, value, VTS))
			{
				CyvivexContent update = Tool.DataFactory.CreateCyvivexContentInstance(ToVersion(ConvertVersion(version)));
				update.UID = content.UID;
				update.MetaClassID = content.MetaClassID;
				update.PropertyValues = new PropertyValue[] { propertyValue };
				BCDataShipments shipments = UpdateContentListV212(app, context, authentication, new CyvivexContent[] { update }, version);
				if (shipments != null)
				{
					return shipments.OK;
				}
			}
			return false;
		}
	}
}
