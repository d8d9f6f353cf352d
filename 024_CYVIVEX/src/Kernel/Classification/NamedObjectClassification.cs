#region Using Directives

using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

#endregion

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classifies an item as having a name and a description.. 
    /// </summary>
    public class NamedObjectClassification : BaseClassification, INamedObjectClassification
    {
        public static string NAME_PROPERTY_NAME = "NAME";
        public static string DESCR_PROPERTY_NAME = "DESCR";

        #region INamedObject Members

        public override Guid ClassificationUID
        {
            // Guid.Empty is returned, so this classification has no identifier of its own.
            get { return Guid.Empty; }
        }

        protected override IEnumerable<string> PropertyNames
        {
            // The description name matches the one used by the POI group classification.
            get { return new[] {NAME_PROPERTY_NAME, DESCR_PROPERTY_NAME}; }
        }

        /// <summary>
        /// Checks if the given item contains name and description.
        /// </summary>
        /// <param name="content">The item to look at.</param>
        /// <returns>True, if content has name and description properties.</returns>
        public override bool FullfilledBy(IContent content)
        {
            string desc;
            string name;
            // Both properties must exist; their values may be null. Short-circuit evaluation skips
            // the description lookup when the name is missing.
            return TryGetName(content, out name) && TryGetDescription(content, out desc);
        }

        /// <summary>
        /// Checks if meta-definition has defined name and description.
        /// </summary>
        /// <param name="metaDefinition">The meta-defintion to look at.</param>
        /// <returns>True, if meta-definition contains name and description</returns>
        public override bool DefinedBy(IMetaDefinition metaDefinition)
        {
            bool hasNameProperty = false;
            bool hasDescriptionParameter = false;
            // The loop assumes a non-null definition with a non-null property list.
            foreach (IMetaProperty property in metaDefinition.MetaProperties)
            {
                if (property.Name == NAME_PROPERTY_NAME)
                {
                    hasNameProperty = true;
                }
                if (property.Name == DESCR_PROPERTY_NAME)
                {
                    hasDescriptionParameter = true;
                }
            }
            // The non-short-circuit & has no effect here because both operands are plain booleans.
            return hasNameProperty & hasDescriptionParameter;
        }

        /// <summary>
        /// Trys to retrieve the name of the given object.
        /// </summary>
        /// <param name="content">The item where to look for the name.</param>
        /// <param name="nameProperty">The name.</param>
        /// <returns>Default is <code>true</code>, if method succeeds.</returns>
        public virtual bool TryGetNameProperty(IContent content, out IProperty<string> nameProperty)
        {
            nameProperty = null;
            Property<string> prop;
            if (TryGetProperty(content, NAME_PROPERTY_NAME, out prop))
            {
                nameProperty = prop;
            }
            // Success means the property object was found, not that its value is non-null.
            return nameProperty != null;
        }

        /// <summary>
        /// Trys to retrieve the name of the given object.
        /// </summary>
        /// <param name="content">The item where to look for the name.</param>
        /// <param name="name">The name.</param>
        /// <returns>Default is <code>true</code>, if method succeeds.</returns>
        public virtual bool TryGetName(IContent content, out string name)
        {
            name = null;
            IProperty<string> prop;
            if (TryGetNameProperty(content, out prop))
            {
                // The name may be null while the method returns true.
                name = prop.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the name of the object.
        /// </summary>
        /// <param name="content">The item where to set the name.</param>
        /// <param name="name">The name.</param>
        /// <returns>Default is <code>true</code>, if method succeeds.</returns>
        public virtual bool TrySetName(IContent content, string name)
        {
            IProperty<string> prop;
            if (TryGetNameProperty(content, out prop))
            {
                // Only existing properties are written; nothing is created when the name property
                // is missing.
                prop.Value = name;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the description of the content.
        /// </summary>
        /// <param name="content">The content to get the description from.</param>
        /// <returns>Default is <code>true</code>, if method succeeds.</returns>
        public bool TryGetDescriptionProperty(IContent content, out IProperty<string> descrProperty)
        {
            descrProperty = null;
            Property<string> prop;
            if (TryGetProperty(content, DESCR_PROPERTY_NAME, out prop))
            {
                descrProperty = prop;
            }
            // Success means the property was found; its value may be null.
            return descrProperty != null;
        }

        /// <summary>
        /// Trys to retrieve the description of the given object.
        /// </summary>
        /// <param name="content">The item where to look for the description.</param>
        /// <param name="description">The description.</param>
        /// <returns>Default is <code>true</code>, if method succeeds.</returns>
        public virtual bool TryGetDescription(IContent content, out string description)
        {
            description = null;
            IProperty<string> prop;
            if (TryGetDescriptionProperty(content, out prop))
            {
                description = prop.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the description of the object.
        /// </summary>
        /// <param name="content">The item where to set the description.</param>
        /// <param name="description">The description.</param>
        /// <returns>Default is <code>true</code>, if method succeeds.</returns>
        public virtual bool TrySetDescription(IContent content, string description)
        {
            IProperty<string> prop;
            if (TryGetDescriptionProperty(content, out prop))
            {
                // As with the name, a missing description property returns false and nothing is
                // written.
                prop.Value = description;
                return true;
            }
            return false;
        }

        #endregion
    }
}
