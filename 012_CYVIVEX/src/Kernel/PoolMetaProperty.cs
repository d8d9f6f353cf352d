/*
 * Represents a pool property that can link to a template meta property and falls back on it:
 * property lookups, the origin property and descriptions use the template whenever the pool
 * property itself has no value. The linked template is cached on first successful read, and the
 * cache is dropped when a new template is set.
 */
using System;

using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class PoolMetaProperty : CustomMetaProperty
    {
        /// <summary>
        /// Returns null when no environment is given, instead of throwing.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return (environment.GetSystemMetaClass(SystemObjects.POOL_METAPROPERTY));
            }
            return (null);
        }
        private MetaProperty m_template = null;
        public virtual MetaProperty MetaPropertyTemplate
        {
            get
            {
                if (m_template != null)
                {
                    return (m_template);
                }
                // Reached only while nothing is cached; a link of the wrong type logs a warning
                // and yields null without caching, so the next read looks it up again.
                BaseClass linked = GetLinkedObject(SystemStrings.METAPROPERTYTEMPLATE);
                if (linked != null)
                {
                    if (linked is MetaProperty)
                    {
                        m_template = (MetaProperty)linked;
                        return (m_template);
                    }
                    else
                    {
                        CYVIVEXKernel.LogWarning(System.Reflection.MethodBase.GetCurrentMethod(), 20110, this, "wrong type");
                    }
                }
                return (null);
            }
            set
            {
                // The link is written here and the cached template is dropped, so the next read
                // looks it up again.
                SetLinkedObject(SystemStrings.METAPROPERTYTEMPLATE, value);
                m_template = null;
            }
        }


        public override bool TryGetProperty(string propertyName, out BaseProperty property)
        {
            property = null;
            // Own properties take precedence; the template is asked only for names this object
            // lacks.
            bool found = base.TryGetProperty(propertyName, out property);
            if (!found)
            {
                MetaProperty template = MetaPropertyTemplate;
                if (template != null)
                {
                    found = template.TryGetProperty(propertyName, out property);
                }
            }
            return (found);
        }
        public override bool TryGetSystemProperty(SystemStrings key, out BaseProperty property)
        {
            property = null;
            // Same fallback for system properties, looked up by key.
            bool found = base.TryGetSystemProperty(key, out property);
            if (!found)
            {
                MetaProperty template = MetaPropertyTemplate;
                if (template != null)
                {
                    found = template.TryGetSystemProperty(key, out property);
                }
            }
            return (found);
        }

        protected override MetaProperty OriginMetaProperty
        {
            get
            {
                return (MetaPropertyTemplate);
            }
        }

        public override string PoolDescription(MetaClass owner)
        {
            int language = Environment.GetCurrentLanguage();
            // Order of fallback: the description stored on the relation between owner and this
            // property in the current language, then this property's own Description, then the
            // template's; e.g. with an empty relation description and its own Description set, the
            // own value is returned.
            string poolDescription = PoolRelationProperty<Property<string>, string>(
                owner, SystemStrings.DESCRIPTION, language,
                SystemObjects.RELATION_METACLASS_METAPROPERTIES);
            if (String.IsNullOrEmpty(poolDescription))
            {
                poolDescription = Description;
                if (String.IsNullOrEmpty(poolDescription))
                {
                    MetaProperty template = MetaPropertyTemplate;
                    if (template != null)
                    {
                        poolDescription = template.Description;
                    }
                    else
                    {
                        // This branch returns an empty string in place of a null or empty own
                        // description.
                        poolDescription = String.Empty;
                    }
                }
            }
            return (poolDescription);
        }
        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                base.Description = value;
            }
        }

        public override CYVIVEXClassList<PoolMetaProperty> UsedByPoolMetaProperties()
        {
            // Returns a new empty list on each call, so pool properties report no users.
            return new CYVIVEXClassList<PoolMetaProperty>();
        }
    }
}
