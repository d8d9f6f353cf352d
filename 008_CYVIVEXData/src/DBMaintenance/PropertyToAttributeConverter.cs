/*
 * Abstract base for converters that turn a BaseProperty into a CYVIVEXAttribute, given a required
 * environment; the constructor throws when it is null.
 */
using System;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Data.DBMaintenance
{
    internal abstract class PropertyToAttributeConverter
    {
        protected CYVIVEXEnvironment Environment
        {
            get;
            set;
        }

        public PropertyToAttributeConverter(CYVIVEXEnvironment environment)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("Environment must not be null.");
            }

            Environment = environment;

        }

        public abstract CYVIVEXAttribute ConvertToAttribute(BaseProperty property);

        /// <summary>
        /// By default no attribute is found, and subclasses may override this.
        /// </summary>
        public virtual CYVIVEXAttribute GetPropertyAttribute(BaseProperty property)
        {
            return null;
        }
    }
}
