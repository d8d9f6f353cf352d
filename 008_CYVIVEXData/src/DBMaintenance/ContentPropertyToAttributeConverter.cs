using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Data.DBMaintenance
{
    /// <summary>
    /// Provides functionality to convert a content property to an attribute.
    /// </summary>
    /// <version>Version 2.5.1, 05.10.2012</version>
    internal class ContentPropertyToAttributeConverter : PropertyToAttributeConverter
    {
        #region ---------------- constructor ---------------

        /// <summary>
        /// Creates a new instance of the ContentPropertyToAttributeConverter class.
        /// </summary>
        /// <param name="environemnt">Refernce to the environment to use.</param>
        public ContentPropertyToAttributeConverter(CYVIVEXEnvironment environemnt)
            :base(environemnt)
        {
        }

        #endregion

        #region ------------- methods ----------------

        /// <summary>
        /// Converts a content property to an attribute whoses value is stored in a file and not in a database.
        /// </summary>
        /// <param name="property">The content property to convert.</param>
        /// <returns>Returns a CYVIVEX.Kernel.Attributes.ContentAttribute instance.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the passed property is null.</exception>
        public override CYVIVEXAttribute ConvertToAttribute(BaseProperty property)
        {
            // The parameter name argument receives a message text here.
            if (property == null)
            {
                throw new ArgumentNullException("Property must not be null.");
            }

            // Only a property without an existing attribute is converted; otherwise null is
            // returned.
            if (this.GetPropertyAttribute(property) == null)
            {
                ContentAttribute attr = new ContentAttribute();
                // Properties whose owner is not a RelationalObject also yield null.
                if (property.Owner != null && property.Owner is RelationalObject)
                {
                    // The validation timestamp and user are carried over so the attribute keeps
                    // the property's validation state.
                    attr.Initialize(property.Owner as RelationalObject, property.MetaProperty, BaseProperty.CreatePropertyKey(property.Name, this.Environment));
                    attr.ValidationTimestamp = property.ValidationTimeStamp;
                    attr.ValidationUser = property.ValidationLogin;
                    return attr;
                }
            }
            return null;
        }


        #endregion
    }
}
