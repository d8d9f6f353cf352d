/*
 * Creates the ten system properties that describe a document and its file: thumbnail, full path,
 * offline flag, local flag and path, file type, text content, customizing version, URL and an
 * edit-allowed flag. They are spread over four namespaces ("System", "System.Document",
 * "System.Document.Cust" and "Classifications.Document"), so the namespace passed to each factory
 * call is chosen per property. Each block creates the property and sets a description, taken from
 * a DSCR constant for three of them and from a literal otherwise. It then applies any
 * type-specific setting and appends the property to a list that is new on every call.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Data.Initialize;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class DocumentMetaProperties
    {
        /// <summary>
        /// Separate from CustomizingMetaProperties.NS_SYSTEM, though both hold "System". Full path,
        /// local flag, local path and file type are created under this namespace.
        /// </summary>
        public const string NS_SYSTEM = "System";
        /// <summary>
        /// Thumbnail, offline flag, URL and edit-allowed use this namespace.
        /// NS_SYSTEM_DOCUMENT_CUST and NS_CLASSIFICATIONS_DOCUMENT each hold one property.
        /// </summary>
        public const string NS_SYSTEM_DOCUMENT = "System.Document";
        public const string NS_SYSTEM_DOCUMENT_CUST = "System.Document.Cust";
        public const string NS_CLASSIFICATIONS_DOCUMENT = "Classifications.Document";

        public const string PROPERTY_NAME_THUMBNAIL = "THUMBNAIL";
        /// <summary>
        /// Used as the thumbnail Description below in place of a literal string.
        /// </summary>
        public const string PROPERTY_DSCR_THUMBNAIL = "Thumbnail";
        public static Guid PROPERTY_UID_THUMBNAIL = Guid.Parse("3cf34612-9348-4b62-ab25-e538d9fd42a0");

        public const string PROPERTY_NAME_FULLPATH = "FULLPATH";
        public static Guid PROPERTY_UID_FULLPATH = Guid.Parse("4a9a73f4-4d34-4fcc-9092-234dd4b54642");
		
		public const string PROPERTY_NAME_OFFLINE_AVAILABLE = "OFFLINE_AVAILABLE";
		public const string PROPERTY_DSCR_OFFLINE_AVAILABLE = "Offline available";
		public static Guid PROPERTY_UID_OFFLINE_AVAILABLE = Guid.Parse("b39147a2-36b8-4483-9ef1-74b7b1161aa9");

        public const string PROPERTY_NAME_LOCALDOC = "LOCALDOC";
        public static Guid PROPERTY_UID_LOCALDOC = Guid.Parse("d1d4074c-4cba-4900-aec1-9dd5dec12b9f");

        public const string PROPERTY_NAME_LOCALPATH = "LOCALPATH";
        public static Guid PROPERTY_UID_LOCALPATH = Guid.Parse("0dd9e176-88b8-48f2-b535-9cb38f316f42");

        public const string PROPERTY_NAME_FILETYPE = "FILETYPE";
		public const string PROPRTY_DSCR_FILETYPE = "Type";
        public static Guid PROPERTY_UID_FILETYPE = Guid.Parse("53c7113c-2bad-418e-a513-4be920f477a9");

        public const string PROPERTY_NAME_TEXTCONTENT = "TEXTCONTENT";
        public static Guid PROPERTY_UID_TEXTCONTENT = Guid.Parse("2a86322d-0aea-4b40-b85f-8053b04ce794");

        public const string PROPERTY_NAME_URL = "URL";
        public static Guid PROPERTY_UID_URL = Guid.Parse("59c6cfe3-683a-46eb-b31f-112207d4f57f");

        public const string PROPERTY_NAME_CUSTOMIZING_VERSION = "CUSTOMIZING_VERSION";
        /// <summary>
        /// This Guid literal is upper-case while the others in the class are lower-case; Guid.Parse
        /// accepts both.
        /// </summary>
        public static Guid PROPERTY_UID_CUSTOMIZING_VERSION = Guid.Parse("E60B5D83-0E9D-4DA9-B157-300785876D50");

        public const string PROPERTY_NAME_EDIT_FILE_ALLOWED = "EDIT_FILE_ALLOWED";
        public static Guid PROPERTY_UID_EDIT_FILE_ALLOWED = Guid.Parse("9f8e6458-4e26-4961-888f-fb5dcc9cf010");

        /// <summary>
        /// Every call builds a fresh list and runs all ten factory calls again.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaProperty> result = new CYVIVEXClassList<MetaProperty>();

            SystemDesignMetaProperty PROPERTY_THUMBNAIL = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Image,
                PROPERTY_NAME_THUMBNAIL,
                NS_SYSTEM_DOCUMENT,
                PROPERTY_UID_THUMBNAIL,
                false,
                0);
            // The only Image-typed property in this class; its byte stream type is set to
            // ImageMediumSize.
            PROPERTY_THUMBNAIL.ByteStreamType = ByteStreamTypes.ImageMediumSize;
            PROPERTY_THUMBNAIL.Description = PROPERTY_DSCR_THUMBNAIL;
            
            result.Add(PROPERTY_THUMBNAIL);

            // FULLPATH is created with PropertyTypes.String, whereas LOCALPATH below uses
            // PropertyTypes.Text; each factory call receives the type exactly as written.
            SystemDesignMetaProperty PROPERTY_FULLPATH = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.String,
                PROPERTY_NAME_FULLPATH,
                NS_SYSTEM,
                PROPERTY_UID_FULLPATH,
                false,
                0);
            PROPERTY_FULLPATH.Description = "Path to file";
            result.Add(PROPERTY_FULLPATH);

			SystemDesignMetaProperty PROPERTY_OFFLINE_AVAILABLE = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.Boolean,
				PROPERTY_NAME_OFFLINE_AVAILABLE,
				NS_SYSTEM_DOCUMENT,
				PROPERTY_UID_OFFLINE_AVAILABLE,
				false,
				0);
			PROPERTY_OFFLINE_AVAILABLE.Description = PROPERTY_DSCR_OFFLINE_AVAILABLE;

            result.Add(PROPERTY_OFFLINE_AVAILABLE);

            SystemDesignMetaProperty PROPERTY_LOCALDOC = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Boolean,
                PROPERTY_NAME_LOCALDOC,
                NS_SYSTEM,
                PROPERTY_UID_LOCALDOC,
                false,
                0);
            PROPERTY_LOCALDOC.Description = "Is local ?";
            
            result.Add(PROPERTY_LOCALDOC);

            SystemDesignMetaProperty PROPERTY_LOCALPATH = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_LOCALPATH,
                NS_SYSTEM,
                PROPERTY_UID_LOCALPATH,
                false,
                0);
            PROPERTY_LOCALPATH.Description = "Path to local file";
            
            result.Add(PROPERTY_LOCALPATH);

            SystemDesignMetaProperty PROPERTY_FILETYPE = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_FILETYPE,
                NS_SYSTEM,
                PROPERTY_UID_FILETYPE,
                false,
                0);
            // Links the file type to the selective list whose UID is
            // SelectiveListInitializer_V400.SSL_FILETYPES_UID. Unlike the kernel-version list in
            // CustomizingMetaProperties, this UID is read directly rather than through
            // SystemUIDProvider.
            PROPERTY_FILETYPE.SetSelectiveList(SelectiveListInitializer_V400.SSL_FILETYPES_UID);
			PROPERTY_FILETYPE.Description = PROPRTY_DSCR_FILETYPE;
            
            result.Add(PROPERTY_FILETYPE);

            // The only property placed in NS_CLASSIFICATIONS_DOCUMENT.
            SystemDesignMetaProperty PROPERTY_TEXTCONTENT = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_TEXTCONTENT,
                NS_CLASSIFICATIONS_DOCUMENT,
                PROPERTY_UID_TEXTCONTENT,
                false,
                0);
            PROPERTY_TEXTCONTENT.Description = "Text content";
            
            result.Add(PROPERTY_TEXTCONTENT);

            // The only property here built with the string factory. It passes 0 and 255 as its
            // last two arguments, like the short text and menu category in
            // CodeSnippetMetaProperties, and its result is assigned straight to a
            // SystemDesignMetaProperty local.
            SystemDesignMetaProperty PROPERTY_CUSTOMIZING_VERSION = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
                environment,
                PROPERTY_NAME_CUSTOMIZING_VERSION,
                NS_SYSTEM_DOCUMENT_CUST,
                PROPERTY_UID_CUSTOMIZING_VERSION,
                false,
                0,
                255);
            PROPERTY_CUSTOMIZING_VERSION.Description = "Customizing Version";

            // Customizing version is added before URL and edit-allowed, even though its constants
            // are declared after URL's, so the list order differs from declaration order.
            result.Add(PROPERTY_CUSTOMIZING_VERSION);

            SystemDesignMetaProperty PROPERTY_URL = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_URL,
                NS_SYSTEM_DOCUMENT,
                PROPERTY_UID_URL,
                false,
                0);
            PROPERTY_URL.Description = "Document URL";
            result.Add(PROPERTY_URL);

            // The local is named PROPERTY_EDIT_ALLOWED, while the constants it uses are
            // PROPERTY_NAME_EDIT_FILE_ALLOWED and PROPERTY_UID_EDIT_FILE_ALLOWED.
            SystemDesignMetaProperty PROPERTY_EDIT_ALLOWED = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Boolean,
                PROPERTY_NAME_EDIT_FILE_ALLOWED,
                NS_SYSTEM_DOCUMENT,
                PROPERTY_UID_EDIT_FILE_ALLOWED,
                false,
                0);
            PROPERTY_EDIT_ALLOWED.Description = "Edit allowed";

            result.Add(PROPERTY_EDIT_ALLOWED);

            // The final list order is thumbnail, full path, offline, local flag, local path, file
            // type, text content, customizing version, URL, edit allowed.
            return result;
        }
    }
}
