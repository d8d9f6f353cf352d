using CYVIVEX.Kernel;
using System;

namespace CYVIVEX.Data.SystemDefinitions.V430a
{
    /// <summary>
    /// MetaProperty definitions for the document metaclass
    /// </summary>
    public class DocumentMetaProperties_V430a
    {   
        /// <summary>
        /// system document namespace
        /// </summary>
        public const string NS_SYSTEM_DOCUMENT = "System.Document";

        /// <summary>
        /// EditFileAllowed name
        /// </summary>
        public const string PROPERTY_NAME_EDIT_FILE_ALLOWED = "EDIT_FILE_ALLOWED";
        /// <summary>
        /// EditFileAllowed display name
        /// </summary>
        public const string PROPERTY_DSCR_EDIT_FILE_ALLOWED = "Edit allowed";

		/// <summary>
		/// Unique identifier for EditFileAllowed
		/// </summary>
		public static Guid PROPERTY_UID_EDIT_FILE_ALLOWED = Guid.Parse("ee809ef9-8d40-438f-b7d8-8973dbb44c78");

        /// <summary>
        /// Create new MetaPropertyList
        /// </summary>
        /// <returns>new MetaPropertyList</returns>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {      
            // The base document properties are taken first, then their EDIT_FILE_ALLOWED entry is
            // replaced.
            var returnPropertyList = DocumentMetaProperties.DefineSystemMetaProperties(environment);

            // remove the old EDIT_FILE_ALLOWED MetaProperty
            returnPropertyList.RemoveAll(mp => mp.Name == PROPERTY_NAME_EDIT_FILE_ALLOWED);

            // The replacement is a boolean with its own UID, so the list holds exactly one
            // property of this name.
            SystemDesignMetaProperty metaPropertyEditFileAllowed = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.BOOL, PROPERTY_NAME_EDIT_FILE_ALLOWED,
                                                                                                                                     NS_SYSTEM_DOCUMENT, PROPERTY_UID_EDIT_FILE_ALLOWED, false, 0);
            metaPropertyEditFileAllowed.Description = PROPERTY_DSCR_EDIT_FILE_ALLOWED;
            returnPropertyList.Add(metaPropertyEditFileAllowed);
			return returnPropertyList;
        }
    }
}
