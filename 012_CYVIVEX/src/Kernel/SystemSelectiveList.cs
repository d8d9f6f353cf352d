using System;
using System.Collections.Generic;

using CYVIVEX.Content;
using CYVIVEX.Kernel.SystemRule;
using CYVIVEX.Kernel.Utility;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// A ready-to-use selective list represented by a system selective list.
	/// </summary>
	public class  SystemSelectiveList : SelectiveList
	{
		/// <summary>
		/// A namespace starting with the first prefix is rewritten to start with the second; see
		/// Namespace.
		/// </summary>
		public static string CYVIVEX_NAMESPACE = "CYVIVEX.";
        public static string SYSTEM_NAMESPACE = "System.";
		//buffered values
        CYVIVEXClassList<SelectiveItem> m_items = new CYVIVEXClassList<SelectiveItem> ();

        string m_name = "";
        string m_nameSpace = "";
		string m_descr = "";
		Guid m_uid = Guid.Empty;
		string m_bufferedDescriptionLocalized;


        PropertyTypes? m_propertyType;

        private bool m_propertiesLoaded;


        /// <summary>
        /// For an enum type, each member becomes an item whose value is its integer and whose text
        /// is its display string. A non-enum type gives an empty list with no name. Any error is
        /// logged and leaves the list partly built.
        /// </summary>
        public SystemSelectiveList(CYVIVEXEnvironment environment, Type type)
        {
            SetEnvironment(environment);
            try
            {
                if (type.IsEnum)
                {
                    foreach (object obj in Enum.GetValues(type))
                    {
                        int val = Convert.ToInt32(obj);
                        AddSelectiveItem(val, EnumUtility.GetDisplayString(obj));
                    }
                    Name = type.Name;
                    Namespace = type.Namespace;
                }
                Description = "System generated list";
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(250, null, ex);
            }
        }
		/// <summary>
		/// gets the meta class of this component
		/// </summary>
		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			if (environment != null)
			{
				return environment.GetSystemMetaClass(SystemObjects.SELECTIVELIST);
			}
			return null;
		}


		/// <summary>
		/// gets the meta class of this component
		/// </summary>
		public override MetaClass MetaClass
		{
			get
			{
                // While initializing, null is returned so that the lookup does not start services
                // that need this metaclass.
                if (this.Environment.IsInitializing())
                {
                    // do not call service, since services arising may need metaclass object 
                    return null;
                }
                return SystemMetaClass(this.Environment);
			}
		}
        
 
		public override string Name
		{
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
		}

		public override string Description
		{
            get
            {
                // An explicit description wins. Otherwise the localized description for the list
                // ID is fetched once and cached.
                if(string.IsNullOrEmpty(m_descr))
                {
					if (!string.IsNullOrEmpty(m_bufferedDescriptionLocalized))
					{
						return m_bufferedDescriptionLocalized;
					}
					return m_bufferedDescriptionLocalized = this.Environment.GetDescription(this.ID);
				}
				return m_descr;
            }
            set
            {
				m_descr = value;
            }
		}
        public virtual void SetUID(Guid guid)
        {
            m_uid = guid;
        }

		/// <summary>
		/// gets the unique identifier of the data object
		/// </summary>
		/// <value>
		/// Empty by default
		/// </value>
		public override Guid UID
		{
			// Stays Guid.Empty unless SetUID has been called.
			get
			{
				return m_uid;
			}
		}


		/// <summary>
        /// Calculates a distinct list of all related objects of the given relation
		/// </summary>
        /// <remarks>
        /// <para>
        /// The related objects are all objects in this relation which have a relation
        /// defined from this object, or - if <paramref name="relation"/> is null - the 
        /// result contains all related objects in all defined relations
        /// </para>
        /// </remarks>
        /// <seealso cref="CYVIVEXClassList&lt;RelationalObject&gt;.Contains(BaseClass)"/>
        /// <seealso cref="CYVIVEXClassList&lt;RelationalObject&gt;.ContainsUID(Guid)"/>
		/// <param name="relation">a relation to search related objects</param>
        /// <param name="comparer">a comparer, which determines the order of the related objects list</param>
		/// <returns>A distinct list of objects</returns>
        public override CYVIVEXClassList<RelationalObject> RelatesTo(Relationship relation, IComparer<BaseClass> comparer)
		{
            var relatedObjects = base.RelatesTo(relation, comparer);

            Guid selectiveListItemGuid;

            // Only the selective-list item relation gets the in-memory items added, without
            // duplicates. Every other relation returns only the base result.
            if (Environment.TryGetSystemObjectUID(
                    SystemObjects.RELATION_SELECTIVELIST_ITEM, out selectiveListItemGuid)
                && (relation != null) && (selectiveListItemGuid.Equals(relation.UID))
            )
            {
            
                relatedObjects.AddRangeUnique(m_items.ConvertToRelationalObjects());
            }
            return relatedObjects;
        }

		protected override Guid? GetMetaClassId()
		{
			var objID = base.GetMetaClassId();
			if (objID != null)
			{
				// The base id is rebuilt through its string form into a new Guid.
				return new Guid(objID.ToString());
			}
			else if (this.Environment.TryGetSystemObjectUID(SystemObjects.SELECTIVELIST, out Guid selectiveId))
			{
				return selectiveId;
			}
			return null;
		}

        public override PropertyTypes ItemValueType
        {
            get
            {
                // Integer is used until SetItemValueType is called, which suits lists built from
                // enums.
                return m_propertyType ?? PropertyTypes.Integer;
            }
        }
        /// <summary>
        /// <see cref="SystemSelectiveItem"/> objects need to know their type to assure that they get not into trouble with different types
        /// </summary>
        /// <param name="type">the value type of the items</param>
        /// <exclude />
        public void SetItemValueType(PropertyTypes type)
        {
            m_propertyType = type;
        }

        public override int Type
        {
            get
            {
                // Type is derived from ItemValueType and cannot be set.
                return Convert.ToInt32(ItemValueType);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

		/// <summary>
		/// gets the current object dataset version
		/// </summary>
		public override int Version
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// gets when the content class was updated the last time
		/// </summary>
		/// <value>
		/// always <see cref="CreationTimeStamp"/>
		/// </value>
		public override DateTime UpdateTimeStamp
		{
			get
			{
				return this.CreationTimeStamp;
			}
		}

		/// <summary>
		/// gets when the content class was created
		/// </summary>
		/// <value>
		/// always <see cref="DateTime.Now"/>
		/// </value>
		public override DateTime CreationTimeStamp
		{
			get
			{
				return DateTime.Now;
			}
		}

        internal virtual void RemoveSelectiveItem(int value)
        {
            foreach (var item in m_items)
            {
                // Removes only the first item with a matching value. Returning right after the
                // removal avoids continuing to enumerate the modified list.
                if (item.Value.Equals(value))
                {
                    m_items.Remove(item);
                    return;
                }
            }
        }

        public virtual void AddSelectiveItem(
                object value,
                string text)
        {
            SelectiveItem item = new SystemSelectiveItem();
            if (item != null)
            {
                item.SetUID(Guid.NewGuid());
                // The value type is copied when the item is created, so SetItemValueType must be
                // called before items are added.
                item.ValueType = this.ItemValueType;
                item.Name = text;
                item.Description = text;
                item.Value = value;
                (item as SystemSelectiveItem).SystemSelectiveList = this;
                item.SetEnvironment(this.Environment);
                AddSelectiveItem(item);
            }
        }
        void AddSelectiveItem(SelectiveItem newItem)
        {
            // already existing value? skip it. 
            bool notExisting = false;
            foreach (var oldItem in m_items)
            {
                // Despite its name, notExisting becomes true when the value is already present. A
                // duplicate is dropped and the first item with that value is kept.
                if (Equals(oldItem.Value, newItem.Value)) notExisting = true;
            }
            if (!notExisting)
            {
                m_items.Add(newItem);
            }
        }
		/// <summary>
		/// gets the complete namespace including the package part
		/// </summary>
		public override string FullNamespace
		{
			get
			{
				return this.Namespace;
			}
		}

		/// <summary>
		/// gets or sets the namespace
		/// </summary>
		/// <value>
        /// <para>
        /// The given namespace
		/// If it starts with <see cref="SystemSelectiveList.CYVIVEX_NAMESPACE"/> it will be changed to <see cref="SystemSelectiveList.SYSTEM_NAMESPACE"/>
        /// </para>
        /// </value>
		public override string Namespace
		{
			get
			{
				return m_nameSpace;
			}
			set
			{
                m_nameSpace = value;
                // Only a leading prefix triggers the rewrite, but Replace then changes every
                // occurrence. A null value throws here.
                if (m_nameSpace.StartsWith(CYVIVEX_NAMESPACE))
                {
                    m_nameSpace = m_nameSpace.Replace(CYVIVEX_NAMESPACE, SYSTEM_NAMESPACE);
                }
			}
		}

		/// <summary>
		/// gets a value indicating whether current metaclass is not a customized implementation
		/// </summary>
		public override bool IsSystemObject
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// gets a list of initialized properties containing values read from 
		/// an external data source
		/// </summary>
		public override CYVIVEXPropertyList<BaseProperty> Properties
		{
			get
			{
				// initialize the system class specific properties on demand
				if (!this.m_propertiesLoaded)
				{
					// Properties are built once, after initialization, and the flag is set before
					// the build to stop re-entry.
					bool isInit = this.Environment?.IsInitializing() ?? true;
                    if (!isInit)
                    {
						// set the flag to avoid worst case endless iteration 
						this.m_propertiesLoaded = true;

						// delegation design pattern needed because system classes are not caching 
						// their instances into a data relation
						var props = this.MetaClass.CreateAllProperties();
						foreach (var prop in props)
						{
							if (SystemStrings.NAME == prop.MetaProperty.SystemStringID)
							{
								prop.InitSetValue(this.Name);
								prop.Lock();
							}
							else if (SystemStrings.NAMESPACE == prop.MetaProperty.SystemStringID)
							{
								prop.InitSetValue(this.Namespace);
								prop.Lock();
							}
	   			            else if (SystemStrings.DESCRIPTION == prop.MetaProperty.SystemStringID)
							{
                                /* setting property which will be send when active content should be saved*/
								prop.InitSetValue(this.Description);
                                /*setting property which is persistent only in internal session until the content will be saved to its own source */
								for (int i=0; i < prop.MetaProperty.IndexCount; i++)
								{
									// Unlike items, a list puts the same description into every
									// language index.
									prop.InitSetIndexValue(i, this.Description);
								}
								prop.Lock();
							}
							else if (SystemStrings.DELSTATUS == prop.MetaProperty.SystemStringID)
							{
								prop.InitSetValue((int)this.DeleteStatus);
								prop.Lock();
							}
							else if (SystemStrings.TYPE == prop.MetaProperty.SystemStringID)
							{
								prop.InitSetValue(this.Type);
								prop.Lock();
							}
						}
						this.InitializeAndAddProperties(props, true);
					}
				}
				return base.Properties;			
			}
		}

		protected override void FillUnloadedProperties()
		{
			// Defaults are filled only after the on-demand property build has run.
			if (this.m_propertiesLoaded)
			{
				base.FillUnloadedProperties();

				var uninitProps = this.Properties.NotInitializedProperties();
				uninitProps.InitSetDefaultValue();
				uninitProps.CloseInitMode();
			}
		}

	

		/// <summary>
		/// gets or sets by default the value of the contained property <see cref="SystemStrings.ENABLED"/>,
		/// or false it the property does not exist
		/// </summary>
		/// <value>
		/// always false
		/// </value>
		public override bool Enabled
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// gets a value indicating whether properties may be changed during a save operation
		/// </summary>
		/// <value>
		/// always false
		/// </value>
		public override bool RecordUpdateAllowed
		{
			get
			{
				return false;
			}
		}
    }
}
