/*
 * Describes a content type: its meta properties keyed by UID, the GUIDs of child definitions and
 * classifications, and a deletion setting. Meta properties are deduplicated and returned as a
 * copy. The child and classification lists are returned live and accept repeated GUIDs.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Abstract.Content
{
	public class MetaDefinition : IMetaDefinition
	{
		private Dictionary<Guid, IMetaProperty> m_metaProperties = new Dictionary<Guid, IMetaProperty> ();
		private List<Guid> m_classifications = new List<Guid> ();
		private List<Guid> m_childMetaDefs = new List<Guid> ();
		private Kernel.ACMDeleteConfiguration m_deleteInfo;

		public Guid UID { get; set; }

		public List<IMetaProperty> MetaProperties{get {
				var list = new List<IMetaProperty> ();
				list.AddRange (m_metaProperties.Values);
				return list;
			}
		}

		public string DisplayString { get; set; }

		public virtual bool AddMetaProperty (IMetaProperty mProperty)
		{
			// A second meta property with an already known UID is ignored and reported with false;
			// the first one stays.
			if (!m_metaProperties.ContainsKey (mProperty.UID)) {
				m_metaProperties.Add (mProperty.UID, mProperty);
				return true;
			} 
			return false;
		}

		public byte[] Image{ get; set; }

		public List<Guid> ChildMetaDefinitions{ get { return m_childMetaDefs; } }

		public bool AddChildDefinition(Guid childMetaUID)
		{
			m_childMetaDefs.Add(childMetaUID);
			return true;
		}

		public List<Guid> Classifications{ get { return m_classifications; } }

		public virtual bool AddClassification(Guid classifiation)
		{
			m_classifications.Add(classifiation);
			return true;
		}

		/// <summary>
		/// Deletion is allowed for every stored setting except Forbidden, including the enum's zero
		/// value, which applies while DeleteInfo has never been set.
		/// </summary>
		public virtual bool DeletionAllowed { get { return m_deleteInfo != Kernel.ACMDeleteConfiguration.Forbidden; } }

		public virtual int DeleteInfo
		{
			get
			{
				return (int)m_deleteInfo;
			}
			set
			{
				// Integers outside the enum are ignored silently, so the previous setting remains.
				if (Enum.IsDefined(typeof(Kernel.ACMDeleteConfiguration), value))
				{
					m_deleteInfo = (Kernel.ACMDeleteConfiguration)value;
				}
			}
		}
	}
}
