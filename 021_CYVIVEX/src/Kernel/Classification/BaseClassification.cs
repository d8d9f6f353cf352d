/*
 * Decides whether content or meta definitions belong to a classification identified by its GUID,
 * and reads or writes typed properties on content. Membership runs from content to its meta
 * definition: FullfilledBy calls the static FullfillsClassification overloads, which end in
 * MetaDefDefinesClassification and its check of the definition's Classifications.
 * IsClassificationProperty combines that membership check with the PropertyNames a subclass
 * supplies. The property helpers are layered: TryGetValue and TrySetValue both go through
 * TryGetProperty, which tries raw properties before resolved property values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Classes;
namespace CYVIVEX.Kernel.Classification
{
    public abstract class BaseClassification : IClassification
    {

        #region Public Methods

        public abstract Guid ClassificationUID { get; }

        public virtual IEnumerable<IClassificationProcessor> GetProcessors(IContent content)
        {
            return new IClassificationProcessor[0];
        }

        /// <summary>
        /// Returns true only when the property's ID is listed in PropertyNames and the content
        /// either is null or fulfils this classification, so passing null content skips the
        /// membership check instead of failing it.
        /// </summary>
        public virtual bool IsClassificationProperty(IProperty property, IContent content)
        {
            if (property == null) return false;

            // Is the propert contained in the list of properties of the classification?
            var propertyNames = PropertyNames;
            if (propertyNames == null || propertyNames.Count() == 0)
                return false;

            // Guard the classification with the optional fulfills method
            if (content == null || this.FullfilledBy(content))
                return propertyNames.Contains(property.ID);

            return false;
        }

        /// <summary>
        /// With this empty default, IsClassificationProperty returns false for every property until
        /// a subclass overrides it.
        /// </summary>
        protected virtual IEnumerable<String> PropertyNames { get { return new String[0]; } }

        public virtual bool DefinedBy(IMetaDefinition metaDefinition)
        {
            return MetaDefDefinesClassification(metaDefinition, this.ClassificationUID);
        }

        /// <summary>
        /// Filters through the single-definition overload; null input gives an empty list, and
        /// input order and duplicates are kept.
        /// </summary>
        public virtual IEnumerable<IMetaDefinition> DefinedBy(IEnumerable<IMetaDefinition> metaDefinitions)
        {
            List<IMetaDefinition> definedBy = new List<IMetaDefinition>();
            if (metaDefinitions != null)
            {
                foreach (var metaDef in metaDefinitions)
                {
                    if (this.DefinedBy(metaDef))
                    {
                        definedBy.Add(metaDef);
                    }
                }
            }

            return definedBy;
        }

        public virtual bool FullfilledBy(IContent content)
        {
            return FullfillsClassification(content, this.ClassificationUID);
        }

        /// <summary>
        /// Keeps contents that fulfil the classification and are also of type T; fulfilling items
        /// of another type are dropped. The cast goes through object because T has no constraint
        /// relating it to IContent.
        /// </summary>
        public IEnumerable<T> FullfilledBy<T>(IEnumerable<IContent> contents)
        {
            List<T> fullfilledBy = new List<T>();
            if (contents != null)
            {
                foreach (var content in contents)
                {
                    if (this.FullfilledBy(content))
                    {
                        if (content is T)
                        {
                            fullfilledBy.Add((T)(object)content);
                        }
                    }
                }
            }

            return fullfilledBy;
        }

        public static bool FullfillsClassification(IContent content, Guid classificationUID)
        {
            // Only Abstract.Content.Content instances can fulfil a classification, because the
            // meta definition is read from that concrete type; any other IContent gives false.
            if (content != null && content is Abstract.Content.Content)
            {
                return FullfillsClassification((Abstract.Content.Content)content, classificationUID);
            }

            return false;
        }

        public static bool FullfillsClassification(Abstract.Content.Content content, Guid classificationUID)
        {
            if (content != null && content.MetaDefinition != null)
            {
                return MetaDefDefinesClassification(content.MetaDefinition, classificationUID);
            }

            return false;
        }

        protected static bool MetaDefDefinesClassification(IMetaDefinition metaDefinition, Guid classificationUID)
        {
            if (metaDefinition != null)
            {
                // Membership is a Contains lookup of the GUID among the definition's
                // classification ids.
                return metaDefinition.Classifications.Contains(classificationUID);
            }
            return false;
        }

        public virtual bool PropertyRelatedHierarchy(IContent content)
        {
            return false;
        }

        public virtual void Reset()
        {

        }

        #endregion

        #region Static public methods

        /// <summary>
        /// Searches only RawProperties and takes the first entry with a matching ID; if that entry
        /// has a different value type, the method returns false without looking at later entries.
        /// </summary>
        public static bool TryGetRawProperty<T>(IContent content, string propertyName, out Property<T> property)
        {
            property = null;

            if (content != null)
            {
                var tmp = content.RawProperties == null ? null : content.RawProperties.FirstOrDefault(x => x.ID == propertyName);

                if (tmp != null && tmp is Property<T>)
                {
                    property = (Property<T>)tmp;
                    return true;
                }
            }

            return false;
        }

        public static bool TryGetProperty<T>(IContent content, string propertyName, out Property<T> property)
        {
            property = null;

            if (content != null)
            {
                // A raw property takes precedence, so on a hit the resolved property values are
                // never queried.
                if (TryGetRawProperty(content, propertyName, out property)) return true;

                // For WinXContent with a meta definition that lists meta properties, a name not
                // declared there ends the search with false. When the definition or its list is
                // null, this check is skipped and the lookup continues.
                if (content is WinXContent)
                {
                    var metaDef = ((WinXContent)content).MetaDefinition;
                    if (metaDef != null && metaDef.MetaProperties != null)
                    {
                        var metaProp = ((WinXContent)content).MetaDefinition.MetaProperties.FirstOrDefault(x => x.Name == propertyName);
                        if (metaProp == null) return false;
                    }
                }

                IProperty tmp = content.PropertyValues().FirstOrDefault(x => x.ID == propertyName);

                if (tmp != null && tmp is Property<T>)
                {
                    property = (Property<T>)tmp;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The parameters are ordered differently from the static overload so that both can share
        /// the same name.
        /// </summary>
        public bool TryGetValue<T>(IContent content, string propertyName, out T value)
        {
            return TryGetValue<T>(content, out value, propertyName);
        }

        public static bool TryGetValue<T>(IContent content, out T value, string propertyName)
        {

            value = default(T);

            Property<T> property;
            if (TryGetProperty(content, propertyName, out property) && property != null)
            {
                // A found property with a null Value still returns true, with value set to
                // default(T). For example, a Property<string> holding null yields true and null,
                // so the result reports that the property exists, not that it holds a value.
                value = property.Value == null ? default(T) : property.Value;
                return true;
            }

            return false;
        }

        public bool TrySetValue<T>(IContent content, string propertyName, T value, DateTime? validationTS = null)
        {
            return TrySetValue<T>(content, value, propertyName, validationTS);
        }

        /// <summary>
        /// On success the value is written and ValidationTS is overwritten, which sets it to null
        /// when no timestamp is passed. When the property is missing or has another value type,
        /// nothing is written and false is returned.
        /// </summary>
        public static bool TrySetValue<T>(IContent content, T value, string propertyName, DateTime? validationTS = null)
        {

            Property<T> property;
            if (TryGetProperty(content, propertyName, out property) && property != null)
            {
                property.Value = value;
                property.ValidationTS = validationTS;
                return true;
            }

            return false;
        }

        #endregion
    }
}
