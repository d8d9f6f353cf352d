/*
 * Holds one content object: its identity, version, meta definition and the properties attached to
 * it. Properties enter through AddPropertyValue, which rejects duplicates by ID and subscribes
 * Property_ValueChanged to each property's ValueChanged event. RemoveProperties undoes this, but
 * only for properties it actually removed. Every list accessor hands out a fresh copy, so callers
 * cannot add or remove entries on the internal list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Abstract.Content
{	
	
	public class Content : IContent,IHasRightDefinition
	{
		private Guid m_uid;
		private IMetaDefinition m_metaDefinition;
		private int m_version;
		private List<IProperty> m_properties =new List<IProperty>();

		#region IContent

		public Content(Guid uid)
		{
			this.UID = uid;
		}
	
		public Content(Guid uid, int version, IMetaDefinition metaDefinition)
		{
			this.UID = uid;
			this.Version = version;
			this.m_metaDefinition = metaDefinition;
		}

		public virtual Guid UID
		{
			get { return m_uid;}
			private set
			{ 
				m_uid = value;
			}
		}

		public virtual IMetaDefinition MetaDefinition { get{ return m_metaDefinition; }} 

		public virtual Guid MetaUID
		{
			get 
			{
				// Without a meta definition the result is Guid.Empty rather than an exception.
				return (this.MetaDefinition != null) ? this.MetaDefinition.UID : Guid.Empty;
			}
		}


		public virtual void AddPropertyValue(IProperty property)
		{
			// Duplicates are judged by ID, not by reference. Two properties without a meta
			// property both have the ID "", so the second of them is rejected.
			if (property != null && m_properties.Any(x => x.ID == property.ID) == false)
			{
				m_properties.Add(property);
				property.ValueChanged += Property_ValueChanged;
			}
		}

		/// <summary>
		/// Entfernt die Properties und meldet die Behandlung ihrer Wertänderungen ab.
		/// </summary>
		protected void RemoveProperties(IEnumerable<IProperty> properties)
		{
			if (properties != null)
			{
				foreach (var property in properties)
				{
					// Unsubscribing only after a successful Remove leaves the handlers of
					// properties this content never held untouched.
					if (m_properties.Remove(property))
						property.ValueChanged -= Property_ValueChanged;
				}
			}
		}

		/// <summary>
		/// Empty hook that runs for every value change of an added property; subclasses override it
		/// to react.
		/// </summary>
		protected virtual void Property_ValueChanged(IProperty sender, IValueChangedArgs e)
		{
		}

		public virtual List<IProperty> PropertyValues()
		{
			List<IProperty> propValues = new List<IProperty>();
			propValues.AddRange(m_properties);
			return propValues;
		}

		/// <summary>
		/// Goes through the virtual PropertyValues, so an override there changes this result, while
		/// RawProperties always copies the stored list directly.
		/// </summary>
		public virtual List<IProperty> Properties{
			get {
				return this.PropertyValues();
			}
		}

		public List<IProperty> RawProperties{
			get {
				List<IProperty> propValues = new List<IProperty>();
				propValues.AddRange(m_properties);
				return propValues;
			}
		}

		public string[] DisplayStrings { get; set; }

		public virtual int Version
		{
			get { return m_version; }
			private set { m_version = value;}
		}
			
		public virtual bool HasPropertyRelatedHierarchy { get { return false; } }

		public virtual bool UploadToServiceAllowed { get { return true; } }

		public virtual bool IsDeleted { get; set; }
		#endregion

		#region IHasRightDefinition

		public UserRights? Right { get; set; }

	
		#endregion
	}
}
