/*
 * Bundles a proxy property with its per-proxy settings: the external primary key flag, target
 * index, update mode, target property and external ID. An instance is built either from a
 * RelationData, whose values are read when first needed and then cached, or from explicit values.
 * In the explicit case the proxy property is looked up by GUID in the environment when first
 * requested.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Interface
{
	public class MetaProxyPropertyInfo
	{
        public CYVIVEXEnvironment Environment { get; set; }
		MetaProxyProperty mp;
		/// <summary>
		/// Looked up only when no instance is set, Environment is set and an id was given; a failed
		/// lookup or a wrong type leaves null, and the lookup repeats on the next read.
		/// </summary>
		public MetaProxyProperty ProxyProperty
		{
			get
			{
				if(mp == null && Environment != null && metaProxyPropertyId.HasValue)
				{
					Environment.TryGetSystemObject(metaProxyPropertyId.Value, out BaseClass bc);
					mp = bc as MetaProxyProperty;
				}
				return mp;
			}
			set
			{
				mp = value;
			}
		}

		public bool IsExternalPK { get; set; }

		Guid? metaProxyPropertyId;
		int? targetIndex;
		ProxyUpdateModes? updateMode;
		Guid? targetProperty;

		public RelationData RelationDataObject { get; set; }
		/// <summary>
		/// An explicit value wins, then the relation's stored index, which is cached; -1 when
		/// neither exists, and that miss is not cached.
		/// </summary>
		public int TargetIndex
		{
			get
			{
				if (targetIndex.HasValue)
				{
					return targetIndex.Value;
				}
				if (RelationDataObject != null)
				{
					if (RelationDataObject.TryGetValue(SystemStrings.PROXY_TARGET_PROPERTINDEX, out int x))
					{
						targetIndex = x;
						return targetIndex.Value;
					}
				}
				return -1;
			}
		}
		/// <summary>
		/// Same order as TargetIndex; the stored int is cast to ProxyUpdateModes, and Undefined is
		/// returned when nothing is found.
		/// </summary>
		public ProxyUpdateModes UpdateMode
		{
			get
			{
				if (updateMode.HasValue)
				{
					return updateMode.Value;
				}
				if (RelationDataObject != null)
				{
					if (RelationDataObject.TryGetValue(SystemStrings.UPDATE_TYPE, out int x))
					{
						updateMode = (ProxyUpdateModes)x;
						return updateMode.Value;
					}
				}
				return ProxyUpdateModes.Undefined;
			}
		}

		/// <summary>
		/// Not cached: a stored GUID is resolved through the data factory as a meta property root
		/// object on every read; otherwise the relation's linked object is used.
		/// </summary>
		public MetaProperty TargetProperty
		{
			get
			{
				if (targetProperty.HasValue)
				{
					return Environment.CYVIVEXDataFactory().GetBaseObject(Environment.GetSystemMetaClass(SystemObjects.METAPROPERTYROOT), targetProperty.Value) as MetaProperty;
				}
				if (RelationDataObject != null)
				{
					return RelationDataObject.GetLinkedObject(SystemStrings.PROXY_TARGET_PROPERTYNAME) as MetaProperty;
				}
				return null;
			}
		}
		public string ExternalID { get; set; }

		/// <summary>
		/// The external ID comes from the relation's owner when that owner is a MetaProxy,
		/// otherwise from the property's own key; mpp must not be null.
		/// </summary>
		public MetaProxyPropertyInfo(CYVIVEXEnvironment env, MetaProxyProperty mpp, RelationData rd) : this(env)
		{
			this.mp = mpp;
			this.RelationDataObject = rd;
			if (rd != null)
			{
				if (rd.TryGetValue(SystemStrings.PROXY_EXTERNAL_PRIMARYKEY, out bool extk))
				{
					this.IsExternalPK = extk;
				}
			}

			if (rd?.Owner is MetaProxy mp)
			{
				this.ExternalID = mpp.GetExternalKey(mp);
			}
			else
			{
				ExternalID = mpp.ExternalKey;
			}
		}

		/// <summary>
		/// Explicit values take precedence in the getters; this constructor leaves
		/// RelationDataObject null.
		/// </summary>
		public MetaProxyPropertyInfo(CYVIVEXEnvironment env, Guid metaProxyPropertyId, bool isExternalPK, int targetIndex, ProxyUpdateModes updateType, Guid targetProperty, string externalId) : this(env)
		{
			this.metaProxyPropertyId = metaProxyPropertyId;
			this.IsExternalPK = isExternalPK;
			this.targetIndex = targetIndex;
			this.updateMode = updateType;
			this.targetProperty = targetProperty;
			this.ExternalID = externalId;
		}
		
		protected MetaProxyPropertyInfo(CYVIVEXEnvironment env)
		{
			Environment = env;
		}

	}
}
