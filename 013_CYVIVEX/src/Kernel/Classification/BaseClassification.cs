/*
 * Base for classifications keyed by a Guid: a meta definition belongs to the classification when
 * its Classifications list contains ClassificationUID, and the instance checks DefinedBy,
 * FullfilledBy and IsPreloadProperty all come down to the static MetaDefDefinesClassification
 * test. The session services are fetched from Kernel by SessionId on every read. The static
 * helpers look a property up first in RawProperties, then in PropertyValues when the meta
 * definition allows it. TryGetValue and TrySetValue build on that lookup with a typed check.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Library.Interfaces;
using System.Linq;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
	public abstract class BaseClassification : IClassification
	{
		public BaseClassification(string sessionId)
		{
			SessionId = sessionId;
		}

		public string SessionId {
			get;
			private set;
		}

		/// <summary>
		/// Resolved through Kernel on each read, so it reflects whatever the kernel holds for this
		/// session at that moment.
		/// </summary>
		public IDataProvider DataProvider {
			get {
				return Kernel.GetDataProvider (SessionId);
			}
		}

		public ISyncManager SyncManager {
			get {
				return Kernel.GetSyncManager (SessionId);
			}
		}

		public IClassificationManager ClassificationManager {
			get {
				return Kernel.GetClassificationManager (SessionId);
			}
		}

        public virtual IEnumerable<IClassificationProcessor> GetProcessors(IWinXContent content)
		{
			return new IClassificationProcessor[0];
		}

        /// <summary>
        /// True only when the property's ID is in PropertiesToPreload and either no content is
        /// given or the content fulfils this classification. A null property or an empty preload
        /// list gives false before the content is looked at.
        /// </summary>
        public virtual bool IsPreloadProperty(IProperty property, IWinXContent content)
        {
            if (property == null)
            {
                return false;
            }
            var propertyNames = this.PropertiesToPreload;
            if ((propertyNames == null) || (propertyNames.Count() == 0))
            {
                return false;
            }
            return (content == null || this.FullfilledBy(content)) && propertyNames.Contains(property.ID);
        }

		/// <summary>
		/// Empty here, so IsPreloadProperty returns false unless a subclass overrides this list.
		/// </summary>
		protected virtual IEnumerable<String> PropertiesToPreload {
			get {
				return new string[0];
			}
		}

		public virtual bool DefinedBy(IMetaDefinition metaDefinition)
		{
			return MetaDefDefinesClassification(metaDefinition, ClassificationUID);
        }

		/// <summary>
		/// Filters the input down to the definitions the single-definition overload accepts; null
		/// input gives an empty list, not null.
		/// </summary>
		public virtual IEnumerable<IMetaDefinition> DefinedBy(IEnumerable<IMetaDefinition> metaDefinitions)
        {
			List<IMetaDefinition> retVal = new List<IMetaDefinition> ();
			if (metaDefinitions != null)
			{
				foreach (IMetaDefinition metaDef in metaDefinitions)
				{
					if (DefinedBy (metaDef))
						retVal.Add (metaDef);
				}
			}
			return retVal;
		}

        public virtual bool FullfilledBy(IWinXContent content)
        {
			return FullfillsClassification(content, ClassificationUID);
		}

		/// <summary>
		/// Keeps content that both fulfils this classification and is of type T; fulfilling items
		/// of another type are dropped, e.g. two fulfilling items of which one is T give a list of
		/// one.
		/// </summary>
		public IEnumerable<T> FullfilledBy<T>(IEnumerable<IWinXContent> contents)
        {
			var retVal = new List<T> ();
			if (contents != null)
			{
				foreach (IWinXContent winXEntity in contents) {
					if (FullfilledBy (winXEntity)) {
						if (winXEntity is T)
							retVal.Add ((T)winXEntity);
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// False for null content or content without a meta definition.
		/// </summary>
		public static bool FullfillsClassification(IWinXContent content, Guid classificationUID)
		{
			return (content != null) && (content.MetaDefinition != null) && MetaDefDefinesClassification(content.MetaDefinition, classificationUID);
		}

		/// <summary>
		/// Membership test shared by DefinedBy and FullfillsClassification.
		/// </summary>
		protected static bool MetaDefDefinesClassification(IMetaDefinition metaDefinition, Guid classificationUID)
		{
            return (metaDefinition != null) && metaDefinition.Classifications.Contains(classificationUID);
        }	

		public virtual bool PropertyRelatedHierarchy(IWinXContent content)
        {
            return false;
        }

        /// <summary>
        /// Does nothing here; subclasses may override it.
        /// </summary>
        public virtual void Reset()
        {
        }

        public abstract Guid ClassificationUID
        {
            get;
        }

        /// <summary>
        /// Succeeds only when the untyped lookup finds the property and that property implements
        /// IProperty&lt;T&gt;; otherwise property is null.
        /// </summary>
        public static bool TryGetProperty<T>(IContent content, string propertyName, out IProperty<T> property)
        {
            IProperty originProperty; 
            bool found = TryGetProperty(content, propertyName, out originProperty); 
            found = found && originProperty is IProperty<T>;
            property = found ? (Property<T>)originProperty : null; 
            return found;
        }

        /// <summary>
        /// Looks in RawProperties first. On a miss it searches PropertyValues only when the content
        /// has no meta definition, or when the definition declares a meta property with exactly
        /// that name under case-sensitive Equals; names the definition does not declare are not
        /// searched there.
        /// </summary>
        public static bool TryGetProperty(IContent content, string propertyName, out IProperty property)
        {
            property = null;
            if (content == null)
            {
                return false;
            }
            var found = content?.RawProperties?.FirstOrDefault(x => x.ID == propertyName);
            if (found != null)
            {
                property = found;
                return true;
            }
            else if ((content.MetaDefinition == null) || (content.MetaDefinition.MetaProperties != null && content.MetaDefinition.MetaProperties.Exists(mp => mp.Name.Equals(propertyName))))
            {
                found = content.PropertyValues().FirstOrDefault(x => x.ID == propertyName);
                if (found != null)
                {
                    property = found;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike TryGetProperty, this never consults PropertyValues or the meta definition.
        /// </summary>
        public static bool TryGetRawProperty(IContent content, string propertyName, out IProperty property)
        {
            property = null;
            if (content == null)
            {
                return false;
            }
            var found = content?.RawProperties?.FirstOrDefault(x => x.ID == propertyName);
            if (found != null)
            {
                property = found;
                return true;
            }         
            return false;
        }

        /// <summary>
        /// Instance wrapper that only reorders the arguments for the static overload.
        /// </summary>
        public bool TryGetValue<T>(IContent content, string propertyName, out T value)
        {
            return TryGetValue<T>(content, out value, propertyName);
        }

        /// <summary>
        /// Returns true whenever a property of type T is found, even if its value is null; value is
        /// default(T) both then and on a miss, so only the return value tells found from missing.
        /// </summary>
        public static bool TryGetValue<T>(IContent content, out T value, string propertyName)
        {
            value = default(T);
            IProperty<T> property;
            if (TryGetProperty(content, propertyName, out property) && (property != null))
            {
                value = property.Value == null ? default(T) : property.Value;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the value and overwrites ValidationTS with the given stamp, so leaving the stamp
        /// out resets it to null. Returns false and changes nothing when no IProperty&lt;T&gt; is
        /// found.
        /// </summary>
        public static bool TrySetValue<T>(IContent content, T value, string propertyName, DateTime? validationTS = null)
        {
            IProperty<T> property;
            if (TryGetProperty(content, propertyName, out property) && (property != null))
            {
                property.Value = value;
                property.ValidationTS = validationTS;
                return true;
            }
            return false;
        }

	}
}
