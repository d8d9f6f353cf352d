/*
 * A meta property that stores four GUIDs and uses them to build hidden companion properties for
 * proxy import and export. It always builds an import property and an export property that mirror
 * its type, language, byte stream, index and string length settings. It also builds reference
 * companions when it points at a meta reference. CreateVirtualProxyMetaProperties builds these
 * lazily and keeps them in four fields, and OnBeforeSave and ReloadTemporaryData discard that
 * cache, so the next call rebuilds them from current settings. External keys can be stored per
 * proxy on the relation to a MetaProxy, falling back to the property's own ExternalKey.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;

using System.Linq;

namespace CYVIVEX.Interface
{
    public class MetaProxyProperty : CustomMetaProperty
	{
		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			return environment?.GetSystemMetaClass(SystemObjects.METAPROXYPROPERTY);
		}

		/// <summary>
		/// New instances get fresh GUIDs for all four companions before the base creation logic
		/// runs; CreateVirtualProxyMetaProperties reads them with .Value, which throws if a stored
		/// value is null.
		/// </summary>
		protected override void InternalOnCreated()
		{
			ImportSystemMetaPropertyUid = Guid.NewGuid();
			ExportSystemMetaPropertyUid = Guid.NewGuid();
			ImportReferenceSystemMetaPropertyUid = Guid.NewGuid();
			ExportReferenceSystemMetaPropertyUid = Guid.NewGuid();

			base.InternalOnCreated();
		}

		/// <summary>
		/// Each of the four companion UIDs is read from and written to the property bag under its
		/// own system string key.
		/// </summary>
		public virtual Guid? ImportSystemMetaPropertyUid
		{
			get
			{
				Guid? msguid = null;
				TryGetPropertyValue(SystemStrings.IMP_SYSMP_UID, out msguid);
				return msguid;
			}
			set
			{
				TrySetPropertyValue(SystemStrings.IMP_SYSMP_UID, value);
			}
		}

		public virtual Guid? ImportReferenceSystemMetaPropertyUid
		{
			get
			{
				Guid? msguid = null;
				TryGetPropertyValue(SystemStrings.IMP_REF_SYSMP_UID, out msguid);
				return msguid;
			}
			set
			{
				TrySetPropertyValue(SystemStrings.IMP_REF_SYSMP_UID, value);
			}
		}
		public virtual Guid? ExportSystemMetaPropertyUid
		{
			get
			{
				Guid? msguid = null;
				TryGetPropertyValue(SystemStrings.EXP_SYSMP_UID, out msguid);
				return msguid;
			}
			set
			{
				TrySetPropertyValue(SystemStrings.EXP_SYSMP_UID, value);
			}
		}
		public virtual Guid? ExportReferenceSystemMetaPropertyUid
		{
			get
			{
				Guid? msguid = null;
				TryGetPropertyValue(SystemStrings.EXP_REF_SYSMP_UID, out msguid);
				return msguid;
			}
			set
			{
				TrySetPropertyValue(SystemStrings.EXP_REF_SYSMP_UID, value);
			}
		}
		/// <summary>
		/// Min/max properties report no meta reference, so CreateVirtualProxyMetaProperties builds
		/// no reference companions for them.
		/// </summary>
		public override Guid? MetaReferenceId
		{
			get
			{
				if (IsMinMaxProperty())
				{
					return null;
				}
				return base.MetaReferenceId;
			}
		}

		public override bool NeedsValidation => true;

		/// <summary>
		/// Cached companions: null until CreateVirtualProxyMetaProperties builds them, and null
		/// again after ResetVirtualMetaProperties.
		/// </summary>
		private SystemDesignMetaProperty m_exportMetaProperty = null;
		private SystemDesignMetaProperty m_importMetaProperty = null;
		private SystemDesignMetaProperty m_importRefMetaProperty = null;
		private SystemDesignMetaProperty m_exportRefMetaProperty = null;
		/// <summary>
		/// Returns up to four properties in the order import, import reference, export, export
		/// reference. For example, with a meta reference and isExternalPrimaryKey true, only import
		/// and import reference come back (two items); with no reference and false, import and
		/// export come back (two items). Cached instances are reused between calls, so changes to
		/// this property's settings reach them only after a reset.
		/// </summary>
		public virtual MetaProperty[] CreateVirtualProxyMetaProperties(bool isExternalPrimaryKey)
		{
			List<MetaProperty> mps = new List<MetaProperty>();

			// Read once, so the import and export reference companions follow the same decision.
			bool hasMetaReference = this.MetaReferenceId.HasValue;

			#region Create imported properties
			if (m_importMetaProperty == null)
			{
				m_importMetaProperty = new SystemDesignMetaProperty(
					Environment, 
					ImportSystemMetaPropertyUid.Value, 
					ProxyPropertyDescriptor.CreateImportPropertyName(Name), 
					Namespace, 
					this.PropertyType, 
					this.MultiLanguage);

				// Value companions copy the storage settings so they can hold the same data;
				// reference companions only carry the target MetaReferenceId.
				m_importMetaProperty.SetProbablyIrrelevantForUser(true);
				m_importMetaProperty.MetaAttribute = ProxyAttribute.SystemMetaClass(Environment);
				m_importMetaProperty.ByteStreamType = this.ByteStreamType;
				m_importMetaProperty.IndexCount = this.IndexCount;
				m_importMetaProperty.IndexType = this.IndexType;
				m_importMetaProperty.SetStringLen(this.StringLen);
			}
			mps.Add(m_importMetaProperty);

			if (hasMetaReference)
			{
				if (m_importRefMetaProperty == null)
				{
					m_importRefMetaProperty = new SystemDesignMetaProperty(
						Environment, 
						ImportReferenceSystemMetaPropertyUid.Value, 
						ProxyPropertyDescriptor.AssemblePropertyName(Name, true, true),
						MetaReferenceId
						);
					m_importRefMetaProperty.SetProbablyIrrelevantForUser(true);
				}
				mps.Add(m_importRefMetaProperty);
			}
			#endregion

			// An external primary key gets only import companions; no export ones are created or
			// returned.
			if (!isExternalPrimaryKey)
			{
				#region Create export properties
				if (m_exportMetaProperty == null)
				{
					m_exportMetaProperty = new SystemDesignMetaProperty(
						Environment, 
						ExportSystemMetaPropertyUid.Value, 
						ProxyPropertyDescriptor.CreateExportPropertyName(Name), 
						Namespace, 
						this.PropertyType, 
						this.MultiLanguage);
					
					m_exportMetaProperty.SetProbablyIrrelevantForUser(true);
					m_exportMetaProperty.MetaAttribute = ProxyAttribute.SystemMetaClass(Environment);
					m_exportMetaProperty.ByteStreamType = this.ByteStreamType;
					m_exportMetaProperty.IndexCount = this.IndexCount;
					m_exportMetaProperty.IndexType = this.IndexType;
					m_exportMetaProperty.SetStringLen(this.StringLen);
				}
				mps.Add(m_exportMetaProperty);
				if (hasMetaReference)
				{
					if (m_exportRefMetaProperty == null)
					{
						m_exportRefMetaProperty = new SystemDesignMetaProperty(
							Environment, 
							ExportReferenceSystemMetaPropertyUid.Value, 
							ProxyPropertyDescriptor.AssemblePropertyName(Name, false, true),
							MetaReferenceId
							);
						m_exportRefMetaProperty.SetProbablyIrrelevantForUser(true);
					}
					mps.Add(m_exportRefMetaProperty);
				}
				#endregion
			}

			return mps.ToArray();
		}

		/// <summary>
		/// Adds REFERENCE to the base class's list of settings whose change affects the table.
		/// </summary>
		protected override SystemStrings[] SystemStringsEffectingTable()
		{
			List<SystemStrings> effecting = new List<SystemStrings>();
			effecting.AddRange(base.SystemStringsEffectingTable());
			effecting.Add(SystemStrings.REFERENCE);
			return effecting.ToArray();
		}

		#region UsedByMetaClasses

		/// <summary>
		/// Extends the base result with each MetaProxy relating to this property through the meta
		/// proxy property relation, skipping duplicates; nothing is added when the relation or the
		/// related list is null. The cache evaluation below repeats the same lookup.
		/// </summary>
		public override CYVIVEXClassList<MetaClass> UsedByMetaClasses()
		{
			CYVIVEXClassList<MetaClass> result = base.UsedByMetaClasses();
			Relationship rel = Environment.GetSystemRelation(SystemObjects.RELATION_METAPROXY_PROPERTY);
			if (rel != null)
			{
				CYVIVEXClassList<RelationalObject> proxies = RelatesFrom(rel);
				if (proxies != null)
				{
					result.AddRangeUnique(proxies.OfType<MetaProxy>());
				}
			}
			return result;
		}

		protected override CYVIVEXClassList<MetaClass> EvaluateUsedByMetaclassCache()
		{
			CYVIVEXClassList<MetaClass> result = base.EvaluateUsedByMetaclassCache();
			Relationship rel = Environment.GetSystemRelation(SystemObjects.RELATION_METAPROXY_PROPERTY);
			if (rel != null)
			{
				CYVIVEXClassList<RelationalObject> proxies = RelatesFrom(rel);
				if (proxies != null)
				{
					result.AddRangeUnique(proxies.OfType<MetaProxy>());
				}
			}
			return result;
		}

		#endregion

		/// <summary>
		/// A non-blank key stored on the relation to the given proxy wins; a null, empty or
		/// whitespace value falls back to this property's own ExternalKey.
		/// </summary>
		public string GetExternalKey(MetaProxy owner)
		{
			string result = PoolRelationProperty<Property<string>, string>(owner, SystemStrings.EXTERNAL_KEY, -1, SystemObjects.RELATION_METAPROXY_PROPERTY);
			if(!string.IsNullOrWhiteSpace(result))
			{
				return result;
			}
			return ExternalKey;
		}
		/// <summary>
		/// Writes only to the relation with owner and leaves ExternalKey untouched; does nothing if
		/// the system string name is not found or no pool property is returned.
		/// </summary>
		public void SetExternalKey(MetaProxy owner, string externalKey)
		{
			if (Environment.TryGetSystemString(SystemStrings.EXTERNAL_KEY, out string propname))
			{
				var poolProperty = GetPoolRelationProperty(owner, propname, SystemObjects.RELATION_METAPROXY_PROPERTY);
				poolProperty?.SetValue(externalKey);
			}
		}

		public virtual string ExternalKey
		{
			get
			{
				if(TryGetPropertyValue(SystemStrings.EXTERNAL_KEY, out string result))
				{
					return result;
				}
				return null;
			}
			set
			{
				TrySetPropertyValue(SystemStrings.EXTERNAL_KEY, value);
			}
		}

		public override bool IgnoreForDatabaseAdaption => true;

		/// <summary>
		/// Dropping the cached companions before saving makes the next build use the saved
		/// settings.
		/// </summary>
		protected override void OnBeforeSave(ref bool cancel)
		{
			ResetVirtualMetaProperties();
			base.OnBeforeSave(ref cancel);
		}

		/// <summary>
		/// Rebuilding reuses the same stored GUIDs, so each cached companion's UID is removed from
		/// the environment before its field is cleared.
		/// </summary>
		protected void ResetVirtualMetaProperties()
		{
			if(m_exportMetaProperty != null)
			{
				Environment.RemoveUniqueId(m_exportMetaProperty.UID);
			}
			if (m_exportRefMetaProperty != null)
			{
				Environment.RemoveUniqueId(m_exportRefMetaProperty.UID);
			}
			if (m_importMetaProperty != null)
			{
				Environment.RemoveUniqueId(m_importMetaProperty.UID);
			}
			if (m_importRefMetaProperty != null)
			{
				Environment.RemoveUniqueId(m_importRefMetaProperty.UID);
			}

			m_exportMetaProperty = null;
			m_exportRefMetaProperty = null;
			m_importMetaProperty = null;
			m_importRefMetaProperty = null;
		}

		protected override void ReloadTemporaryData()
		{
			ResetVirtualMetaProperties();
			base.ReloadTemporaryData();
		}

		/// <summary>
		/// Adds a new MetaProxyPropertyTypeRule to the base list each time the list is read.
		/// </summary>
		protected override List<IRule> ActiveRules
		{
			get
			{
				List<IRule> rules = base.ActiveRules;
				rules.Add(new MetaProxyPropertyTypeRule());
				return rules;
			}
		}
	}
}
