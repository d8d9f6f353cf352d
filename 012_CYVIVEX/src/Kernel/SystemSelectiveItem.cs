using System;

using CYVIVEX.Content;
using CYVIVEX.Kernel.SystemRule;
using CYVIVEX.Kernel.Utility;

namespace CYVIVEX.Kernel
{
    /// <summary>
	/// An item of <see cref="SystemSelectiveList"/>
	/// </summary>
    internal class SystemSelectiveItem : SelectiveItem, IEquatable<SystemSelectiveItem>
    {
        private string m_name = "";
        private string m_descr = "";
		string m_bufferedDescriptionLocalized;
		
        object m_value;
        PropertyTypes m_type;

        SystemSelectiveList m_systemSelectiveList;

        private bool m_propertiesLoaded;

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
				// initialize output value
                string result = m_descr;

				// double check user defined description for empty value
				if (
					(Environment != null) 
					&& (Environment.LanguageManager != null)
				)
				{
					// The cached localized text is reused only when no explicit description is
					// set. Otherwise the description is looked up again and the cache is
					// refreshed.
					if (!string.IsNullOrEmpty(m_bufferedDescriptionLocalized) && string.IsNullOrEmpty(result))
					{
						result = m_bufferedDescriptionLocalized;
					}
					else
					{
						// The localization key is the list ID and the item value joined by a
						// colon, e.g. "42:3". The explicit description is the fallback text.
						result = m_bufferedDescriptionLocalized = Environment.GetDescription(
							this.SystemSelectiveList.ID + ":" + this.Value?.ToString(),
							result
						);
					}
				}
				return result;
            }
            set
            {
                m_descr = value;
            }
        }

		/// <summary>
		/// The localized text for the requested language wins. Otherwise the default Description is
		/// returned.
		/// </summary>
		public override string InternationalDescription (int languageID)
		{
			string result;

            // check target parameter
            if (
                (Environment != null)
                    && ( Environment.LanguageManager != null)
                    && (
						Environment.LanguageManager.TryGetLocalizedDescription(
							this.SystemSelectiveList.ID + ":" + this.Value?.ToString(), 
							out result,
							languageID,
							"")
					)
                )
            {
                return result;
            }
            return this.Description;
		}

        public override object Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        internal override PropertyTypes ValueType
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        /// <summary>
        /// Falls back to the system selective-item metaclass id when the base provides none.
        /// </summary>
        protected override Guid? GetMetaClassId()
        {
            var objID = base.GetMetaClassId();
            if (objID != null)
            {
                return objID;
            }
            else if (this.Environment.TryGetSystemObjectUID(SystemObjects.SELECTIVEITEM, out Guid selectiveId))
            {
                return selectiveId;
            }
            return null;
        }
		/// <summary>
		/// gets the metaclass
		/// </summary>
		public override MetaClass MetaClass
		{
			get
			{
                // While initializing, null is returned so that looking up the metaclass does not
                // start services that themselves need the metaclass.
                if (Environment.IsInitializing())
                {
                    // do not call service, since services arising may need metaclass object 
                    return null;
                }
                return SelectiveItem.SystemMetaClass(Environment);				
			}
		}

		/// <summary>
		/// gets the current object dataset version
		/// </summary>
		public override int Version
		{
			get
			{
				// These objects are generated in memory, so the version is always 0 and both
				// timestamps report the current time.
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
		/// <value>Empty string in all cases</value>
		/// <exception cref="System.NotSupportedException">
		/// If the value cannot be set
		/// </exception>
		public override string Namespace
		{
			get
			{
				return "";
			}
			set
			{
                throw new NotSupportedException();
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
									prop.InitSetIndexValue(i, this.InternationalDescription(i));
								}
								prop.Lock();
							}
							else if (SystemStrings.DELSTATUS == prop.MetaProperty.SystemStringID)
							{
								prop.InitSetValue((int)this.DeleteStatus);
								prop.Lock();
							}
                            else if (SystemStrings.VALUE == prop.MetaProperty.SystemStringID)
                            {
                                prop.InitSetValue(this.Value?.ToString());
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
			// Defaults are filled only after the on-demand build has run. Otherwise the fill would
			// act on an empty set.
			if (this.m_propertiesLoaded)
			{
				base.FillUnloadedProperties();

				var uninitProps = this.Properties.NotInitializedProperties();
				uninitProps.InitSetDefaultValue();
				uninitProps.CloseInitMode();
			}
		}


		/// <summary>
		/// gets or sets a value indicating whether the properties can be changed
		/// </summary>
		/// <value>
		/// always true
		/// </value>
		/// <exception cref="System.NotSupportedException">
		/// If the value cannot be set
		/// </exception>
		public override bool Locked
		{
			get
			{
				// System items are read-only. Setting Locked, like setting Namespace, throws.
				return true;
			}
            set
            {
                throw new NotSupportedException();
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

        public SystemSelectiveList SystemSelectiveList
        {
            get
            {
                return m_systemSelectiveList;
            }
            set
            {
                m_systemSelectiveList = value;
            }
        }


		/// <summary>
		/// returns the equality by comparing the item values
		/// </summary>
		/// <param name="other">another object</param>
		public override bool Equals(object other)
		{
            // Two SystemSelectiveItems compare by Value only. Other types fall back to base
            // equality.
            if ((other != null) &&
                (other is SystemSelectiveItem))
            {
                return Equals((SystemSelectiveItem)other);
            }
            else
            {
                return base.Equals(other);
            }
		}

		/// <summary>
		/// returns the equality by comparing their values
		/// </summary>
		/// <param name="other">another object</param>
		public bool Equals(SystemSelectiveItem other)
		{
			// Items with a null value are never equal, not even to themselves.
			return
                (  (other != null)
                && (other.Value != null)
                && (this.Value != null)
                && (this.Value.Equals(other.Value))
                );
        }

		public override int GetHashCode()
		{
			// The hash follows Value, as equality does; items without a value use the base hash.
			return (this.Value != null) ? this.Value.GetHashCode() : base.GetHashCode();
		}

		 public override string DisplayString
        {
            get
            {
               return ToString();
            }
        }

        public override string ToString()
        {
            string res = this.Description;
            
            if (string.IsNullOrEmpty(res))
            {
                res = this.Name;
            }
			if (string.IsNullOrEmpty(res))
			{
				// With no description and no name, only the value is shown, e.g. "(3)"; otherwise
				// "Open (3)".
				return "(" + this.Value + ")";
			}
            return res + " (" + this.Value + ")";
        }


	}
}
