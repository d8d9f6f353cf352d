using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// Contains the system meta properties.
	/// </summary>
	public class SystemMetaProperty : MetaProperty, ISystemMetaProperty
	{
		#region public Properties

		/// <summary>
		/// Returns true, if this meta property is a system meta property, false if it is not.
		/// </summary>
		public override bool IsSystemProperty
		{
			get { return true; }
		}

		/// <summary>
		/// Returns true, if this meta property is a signature, false if it is not.
		/// </summary>
		public override bool IsSignature
		{
			// The length check runs first, so an empty name is never passed to IsSignatureName and
			// counts as not a signature.
			get { return this.Name.Length > 0 && Environment.IsSignatureName(this.Name); }
		}

		#endregion

		#region pool Properties

		/// <summary>
		/// Returns a property for the given meta class, which represents the relation object "metaclass_metaproperty".
		/// </summary>
		/// <param name="owner">Owner of the property to get.</param>
		/// <param name="propertyID">ID of a system string which identifies a property.</param>
		/// <param name="index">Index of the property (-1 must be set for non array properties).</param>
		/// <param name="relation">System relation, where the property is stored (default = RELATION_METACLASS_METAPROPERTIES).</param>
		/// <returns>Valid property or null.</returns>
		protected virtual ReturnType PoolRelationProperty<PropertyType, ReturnType>(
			MetaClass owner,
			SystemStrings propertyID,
			int index,
			SystemObjects relation = SystemObjects.RELATION_METACLASS_METAPROPERTIES) where PropertyType : BaseProperty
		{
			String propertyName = "";
			// If the system string cannot be resolved, neither this class nor any parent is
			// consulted, and the default of ReturnType is returned.
			if (Environment.TryGetSystemString(propertyID, out propertyName))
			{
				// get a property object with the name
				PropertyType property = this.PoolRelationProperty<PropertyType>(owner, propertyName, relation);
				if (property != null)
				{
					object value = null;
					// A negative index reads the whole value. Zero or more reads one array slot,
					// such as a language slot for descriptions.
					if (index < 0)
					{
						if (!property.IsNull())
							value = property.GetValue();
					}
					else
					{
						if (!property.IsNull(index))
							value = property.GetValue(index);
					}
					// A stored value of a different type is treated like a missing one, so the
					// lookup continues with the parent class.
					if (value != null && value is ReturnType)
						return (ReturnType)value;
				}
				// Walks up the inheritance chain until a class supplies a value. The walk ends at
				// the first class whose Inheritance is null.
				if (owner.Inheritance != null)
					return PoolRelationProperty<PropertyType, ReturnType>(owner.Inheritance, propertyID, index, relation);
			}

			// For the nullable return types used by callers (int?, bool?), this is null. That lets
			// a stored 0 or false be told apart from "not set".
			return default(ReturnType);
		}

		/// <summary>
		/// Returns a property for the given meta class, which represents the relation object "metaclass_metaproperty".
		/// </summary>
		/// <param name="owner">Owner of the property to get.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="relation">System relation, where the property is stored (default = RELATION_METACLASS_METAPROPERTIES).</param>
		/// <returns>Valid property or null.</returns>
		private T PoolRelationProperty<T>(MetaClass owner, string propertyName, SystemObjects relation = SystemObjects.RELATION_METACLASS_METAPROPERTIES) where T : BaseProperty
		{
			// A property of another type yields null here rather than an invalid cast.
			BaseProperty property = this.GetPoolRelationProperty(owner, propertyName, relation);
			if (property != null && property is T)
				return (T)property;
			return default(T);
		}

		object propertyPoolLock = new object();
		Dictionary<String, BaseProperty> m_poolPropertyCache = new Dictionary<string, BaseProperty>();

		/// <summary>
		/// Returns a property for the given meta class, which represents the relation object "metaclass_metaproperty".
		/// </summary>
		/// <param name="owner">Owner of the property to get.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="systemRelation">System relation, where the property is stored (default = RELATION_METACLASS_METAPROPERTIES).</param>
		/// <returns>Valid property or null.</returns>
		internal BaseProperty GetPoolRelationProperty(MetaClass owner, String propertyName, SystemObjects systemRelation = SystemObjects.RELATION_METACLASS_METAPROPERTIES)
		{
			BaseProperty property = null;
			if (owner != null && !String.IsNullOrEmpty(propertyName))
			{
				// The cache key joins owner ID and property name. For example, owner ID 42 and
				// name "ORDER" give "42_ORDER".
				String ownerID = owner.ID + "_" + propertyName;

				lock (propertyPoolLock)
				{
					// A cached null is a valid hit, so misses are also remembered and not looked
					// up again until the cache is cleared.
					if (m_poolPropertyCache.TryGetValue(ownerID, out property) == true)
					{
						// An entry whose owner no longer has valid content is dropped, and the
						// lookup below runs again.
						if (property == null || (property.Owner != null && property.Owner.ValidContent))
							return property;

						m_poolPropertyCache.Remove(ownerID);
					}
				}

				// The lock is not held during the lookup. If the relation cannot be resolved,
				// nothing is cached and null is returned.
				Relationship relationship = Environment.GetSystemRelation(systemRelation);
				if (relationship != null)
				{
					// get a property object with the name
					property = owner.GetRelationalProperty(relationship, this, propertyName, false);
					// Falls back to the parent class. With a null owner (top of the chain), the
					// recursive call returns null at once.
					if (property == null)
						property = this.GetPoolRelationProperty(owner.Inheritance, propertyName, systemRelation);

					lock (propertyPoolLock)
					{
						// Another thread may have filled the key while the lock was released. The
						// first stored entry is kept.
						if (!m_poolPropertyCache.ContainsKey(ownerID))
							m_poolPropertyCache.Add(ownerID, property);
					}
				}
			}

			return property;
		}

		/// <summary>
		/// Returns the original meta property.
		/// </summary>
		protected virtual MetaProperty OriginMetaProperty
		{
			// By default the origin is this instance. Subclasses can return another meta property
			// to take fallback values from.
			get { return this; }
		}

		/// <summary>
		/// Returns the default value used to create a property which is in the relation RELATION_METACLASS_METAPROPERTIES of the meta class.
		/// </summary>
		/// <param name="owner">Owner of the property to get the value from.</param>
		/// <returns>Default value.</returns>
		public virtual String PoolDefaultValue(MetaClass owner)
		{
			String defaultValue = this.PoolRelationProperty<Property<String>, String>(owner, SystemStrings.DEFAULTVALUE, -1);
			// An empty stored string counts as unset, so the origin's default value is used
			// instead.
			if (String.IsNullOrEmpty(defaultValue))
			{
				MetaProperty originProperty = this.OriginMetaProperty;
				if (originProperty != null)
                    return originProperty.DefaultValue;
				return "";
			}
			return defaultValue;
		}

		/// <summary>
		/// Returns the default value used to create a property which is in the relation RELATION_METACLASS_METAPROPERTIES of the meta class.
		/// </summary>
		/// <param name="metaClass">Owner of the property to get the value from.</param>
		/// <returns>Default value.</returns>
		String ISystemMetaProperty.PoolDefaultValue(IMetaClass metaClass)
		{ return (metaClass != null && metaClass is MetaClass) ? this.PoolDefaultValue((MetaClass)metaClass) : ""; }

		/// <summary>
		/// Returns the default index value used to create a property which is in the relation RELATION_METACLASS_METAPROPERTIES of the meta class with the given index.
		/// </summary>
		/// <param name="owner">Owner of the property to get the value from.</param>
		/// <param name="index">Index of the default value.</param>
		/// <returns>Default value with the given index.</returns>
		public virtual String PoolDefaultIndexValue(MetaClass owner, int index)
		{
			String defaultValue = this.PoolRelationProperty<Property<String>, String>(owner, SystemStrings.DEFAULTVALUE, index);
			// As above, an empty value at this index falls back to the origin's indexed default.
			if (String.IsNullOrEmpty(defaultValue))
			{
				MetaProperty originProperty = this.OriginMetaProperty;
				if (originProperty != null)
                    return originProperty.DefaultIndexValues[index];
				return "";
			}
			return defaultValue;
		}

		/// <summary>
		/// Returns the default index value used to create a property which is in the relation RELATION_METACLASS_METAPROPERTIES of the meta class with the given index.
		/// </summary>
		/// <param name="metaClass">Owner of the property to get the value from.</param>
		/// <param name="index">Index of the default value.</param>
		/// <returns>Default value with the given index.</returns>
		String ISystemMetaProperty.PoolDefaultIndexValue(IMetaClass metaClass, int index)
		{ return (metaClass != null && metaClass is MetaClass) ? this.PoolDefaultIndexValue((MetaClass)metaClass, index) : ""; }

		/// <summary>
		/// Returns the initial value used to create a property which is in the relation RELATION_METACLASS_METAPROPERTIES of the meta class.
		/// </summary>
		/// <param name="owner">Owner of the property to get the value from.</param>
		/// <returns>Initial value.</returns>
		public virtual String PoolInitialValue(MetaClass owner)
		{
			String initialValue = this.PoolRelationProperty<Property<String>, String>(owner, SystemStrings.INITIALVALUE, -1);
			// An empty stored initial value counts as unset and falls back to the origin.
			if (String.IsNullOrEmpty(initialValue))
			{
				MetaProperty originProperty = this.OriginMetaProperty;
				if (originProperty != null)
                    return originProperty.InitialValue;
				return "";
			}
			return initialValue;
		}

		/// <summary>
		/// Returns the initial value used to create a property which is in the relation RELATION_METACLASS_METAPROPERTIES of the meta class.
		/// </summary>
		/// <param name="metaClass">Owner of the property to get the value from.</param>
		/// <returns>Initial value.</returns>
		String ISystemMetaProperty.PoolInitialValue(IMetaClass metaClass)
		{ return (metaClass != null && metaClass is MetaClass) ? this.PoolInitialValue((MetaClass)metaClass) : ""; }

		/// <summary>
		/// Returns the initial index value used to create a property which is in the relation RELATION_METACLASS_METAPROPERTIES of the meta class with the given index.
		/// </summary>
		/// <param name="owner">Owner of the property to get the value from.</param>
		/// <param name="index">Index of the initial value.</param>
		/// <returns>Initial value with the given index.</returns>
		public virtual String PoolInitialIndexValue(MetaClass owner, int index)
		{
			String initialValue = this.PoolRelationProperty<Property<String>, String>(owner, SystemStrings.INITIALVALUE, index);
			// An empty indexed initial value falls back to the origin's value at the same index.
			if (String.IsNullOrEmpty(initialValue))
			{
				MetaProperty originProperty = this.OriginMetaProperty;
				if (originProperty != null)
                    return originProperty.InitialIndexValues[index];
				return "";
			}
			return initialValue;
		}

		/// <summary>
		/// Returns the initial index value used to create a property which is in the relation RELATION_METACLASS_METAPROPERTIES of the meta class with the given index.
		/// </summary>
		/// <param name="metaClass">Owner of the property to get the value from.</param>
		/// <param name="index">Index of the initial value.</param>
		/// <returns>Initial value with the given index.</returns>
		String ISystemMetaProperty.PoolInitialIndexValue(IMetaClass metaClass, int index)
		{ return (metaClass != null && metaClass is MetaClass) ? this.PoolInitialIndexValue((MetaClass)metaClass, index) : ""; }

		/// <summary>
		/// Returns the order of the property.
		/// </summary>
		/// <param name="owner">Owner of the property to get the order from.</param>
		/// <returns>Order.</returns>
		public virtual int PoolOrderID(MetaClass owner)
		{
			// Read as int? so that a missing order differs from an explicit 0.
			int? order = this.PoolRelationProperty<Property<int>, int?>(owner, SystemStrings.ORDER, -1);
			if (order == null)
			{
				MetaProperty originProperty = this.OriginMetaProperty;
				if (originProperty != null)
                    return originProperty.OrderID;
			}
			// Reached only when no order was found and there is no origin. The result is then 0.
			return (order != null) ? (int)order : 0;
		}

		/// <summary>
		/// Returns the order of the property.
		/// </summary>
		/// <param name="metaClass">Owner of the property to get the order from.</param>
		/// <returns>Order.</returns>
		int ISystemMetaProperty.PoolOrderID(IMetaClass metaClass)
		{ return (metaClass != null && metaClass is MetaClass) ? this.PoolOrderID((MetaClass)metaClass) : 0; }

		/// <summary>
		/// Returns a description of a property.
		/// </summary>
		/// <param name="owner">Owner of the property to get the description from.</param>
		/// <returns>Description.</returns>
		public virtual String PoolDescription(MetaClass owner)
		{
			// The current language ID is used directly as the array index of the description
			// property.
			int languageID = Environment.GetCurrentLanguage();

			// An empty description for the current language falls back to the origin's
			// description.
			String description = this.PoolRelationProperty<Property<String>, String>(owner, SystemStrings.DESCRIPTION, languageID);
			if (String.IsNullOrEmpty(description))
			{
				MetaProperty originProperty = this.OriginMetaProperty;
				if (originProperty != null)
                    return originProperty.Description;
				return "";
			}
			return description;
		}

		/// <summary>
		/// Returns the descriptions of a property in all languages.
		/// </summary>
		/// <param name="owner">Owner of the property to get the descriptions from.</param>
		/// <returns>Descriptions.</returns>
		public virtual String[] PoolInternationalDescriptions(MetaClass owner)
		{
			// One slot per language. Index i is both the language ID and the array index.
			String[] descriptions = new string[Environment.GetLanguageCount()];
			for (int i = 0; i < Environment.GetLanguageCount(); i++)
			{
				String description = this.PoolRelationProperty<Property<String>, String>(owner, SystemStrings.DESCRIPTION, i);
				if (String.IsNullOrEmpty(description))
				{
					// Fallback order per language: the class-specific value, then this property's
					// own description, then the origin's.
					description = this.InternationalDescription(i);
					if (String.IsNullOrEmpty(description))
					{
						MetaProperty originProperty = this.OriginMetaProperty;
						if (originProperty != null)
							description = originProperty.InternationalDescription(i);
						else
							description = "";
					}
				}
				descriptions[i] = description;
			}
			return descriptions;
		}

		/// <summary>
		/// Returns a description of a property.
		/// </summary>
		/// <param name="metaClass">Owner of the property to get the description from.</param>
		/// <returns>Description.</returns>
		String ISystemMetaProperty.PoolDescription(IMetaClass metaClass)
		{ return (metaClass != null && metaClass is MetaClass) ? this.PoolDescription((MetaClass)metaClass) : ""; }

		/// <summary>
		/// Returns the descriptions of a property in all languages.
		/// </summary>
		/// <param name="metaClass">Owner of the property to get the descriptions from.</param>
		/// <returns>Descriptions.</returns>
		String[] ISystemMetaProperty.PoolInternationalDescriptions(IMetaClass metaClass)
		{ return (metaClass != null && metaClass is MetaClass) ? this.PoolInternationalDescriptions((MetaClass)metaClass) : null; }

		/// <summary>
		/// Returns the category of a property.
		/// </summary>
		/// <param name="owner">Owner of the property to get the category ID from.</param>
		/// <returns>Category ID.</returns>
		public virtual int PoolCategory(MetaClass owner)
		{
			// Read as int? so that an unset category differs from category 0.
			int? category = this.PoolRelationProperty<Property<int>, int?>(owner, SystemStrings.CATEGORY, -1);
			if (category == null)
			{
				MetaProperty originProperty = this.OriginMetaProperty;
				if (originProperty != null)
                    return originProperty.Category;
				return 0;
			}
			return (int)category;
		}

		/// <summary>
		/// Returns the category object of a property.
		/// </summary>
		/// <param name="owner">Owner of the property to get the category object from.</param>
		/// <returns>Category object.</returns>
		public virtual SelectiveItem PoolCategoryObject(MetaClass owner)
		{
			String propertyName;
			SelectiveItem category = null;
			// If the CATEGORY system string is missing, the result is null without trying the
			// origin.
			if (Environment.TryGetSystemString(SystemStrings.CATEGORY, out propertyName))
			{
				BaseProperty property = this.GetPoolRelationProperty(owner, propertyName);
				// Only a non-null property with a selected item counts as set. Otherwise the
				// origin's category object is used.
				if (property != null && !property.IsNull() && property.SelectedItem != null)
					category = property.SelectedItem;
				if (category == null)
				{
					MetaProperty originProperty = this.OriginMetaProperty;
					if (originProperty != null)
						return originProperty.CategoryObject;
				}
			}
			return (category != null) ? category : null;
		}

		/// <summary>
		/// Returns the index type of a property.
		/// </summary>
		/// <param name="owner">Owner of the property to get the index type from.</param>
		/// <returns>Index type.</returns>
		public virtual PropertyIndexTypes PoolIndexType(MetaClass owner)
		{
			// An unset index type falls back to the origin, and without an origin to NoIndex.
			int? indexType = this.PoolRelationProperty<Property<int>, int?>(owner, SystemStrings.INDEXTYPE, -1);
			if (indexType == null)
			{
				MetaProperty originProperty = this.OriginMetaProperty;
				if (originProperty != null)
                    return originProperty.IndexType;
				return PropertyIndexTypes.NoIndex;
			}
			// The stored integer is converted, not cast, to the enum.
			return ConvertToPropertyIndexTypes((int)indexType);
		}

		/// <summary>
		/// Returns the validation object of a property.
		/// </summary>
		/// <param name="owner">Owner of the property to get the validation object from.</param>
		/// <returns>Validation object.</returns>
		public virtual ContentClass PoolPropertyValueValidationObject(MetaClass owner)
		{
			String propertyName;
			// If the VALUEVALIDATION system string is missing, the result is null and this
			// property's own validation object is not used.
			if (Environment.TryGetSystemString(SystemStrings.VALUEVALIDATION, out propertyName))
			{
				GuidProperty property = this.PoolRelationProperty<GuidProperty>(owner, propertyName);
				if (property != null)
				{
					BaseClass linkedObject = property.LinkedObject;
					// Only a linked ContentClass is accepted. Anything else falls back to this
					// property's own validation object.
					if (linkedObject != null && linkedObject is ContentClass)
						return (ContentClass)linkedObject;
				}
				return PropertyValueValidationObject;
			}
			return null;
		}

		/// <summary>
		/// Returns the validation object of a property.
		/// </summary>
		/// <param name="metaClass">Owner of the property to get the validation object from.</param>
		/// <returns>Validation object.</returns>
		IContentClass ISystemMetaProperty.PoolPropertyValueValidationObject(IMetaClass metaClass)
		{ 
			return (metaClass != null && metaClass is MetaClass) ? this.PoolPropertyValueValidationObject((MetaClass)metaClass) : null; 
		}

		/// <summary>
		/// Returns true, if the change log of value changes is active for a property, false if it is not.
		/// </summary>
		/// <param name="owner">Owner of the property to get the log state from.</param>
		/// <returns>Log state.</returns>
		public virtual bool PoolChangedValueLogActive(MetaClass owner)
		{
			bool? changeLog = this.PoolRelationProperty<Property<bool>, bool?>(owner, SystemStrings.CHANGELOG_ACTIVE, -1);
			// An unset change log means off. Unlike the other settings, there is no fallback to
			// the origin.
			return (changeLog != null) ? (bool)changeLog : false;
		}

		/// <summary>
		/// The columns of the property as held by the given owner: those of BasePropertyDescriptors()
		/// with the owner's description and index type, which system properties keep per meta class.
		/// </summary>
		public virtual IBasePropertyDescriptor[] BasePropertyDescriptors(MetaClass owner)
		{
			IBasePropertyDescriptor[] descriptors = BasePropertyDescriptors();
			foreach (BasePropertyDescriptor descriptor in descriptors.OfType<BasePropertyDescriptor>())
			{
				descriptor.Description = PoolDescription(owner);
				descriptor.IndexType = PoolIndexType(owner);
			}
			return descriptors;
		}

		#endregion

		#region protected Methods

		/// <summary>
		/// Reloads the temporary data and clears the property pool cache.
		/// </summary>
		protected override void ReloadTemporaryData()
		{
			// The base data is reloaded first, then cached pool properties are dropped, so later
			// lookups read fresh relation data.
			base.ReloadTemporaryData();

			lock (propertyPoolLock)
			{
				m_poolPropertyCache.Clear();
			}
		}

		#endregion
	}
}
