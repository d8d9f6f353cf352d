/*
 * Creates the ten system properties used for customizing records: source code, kernel version,
 * assembly and UI assembly files, a comment, an origin reference, a released flag and three
 * version number parts. Each block calls the general SystemDesignMetaProperty factory with a
 * property type, a name, a namespace and a fixed Guid. It then sets a Description, applies any
 * extra setting the type needs, and appends the property right away. Two blocks read values from
 * other classes: the kernel-version selective list and the meta-reference ID given to ORIGIN. Only
 * KERNEL_VERSION uses NS_SYSTEM_MAIN; the rest use NS_SYSTEM.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Data.Initialize;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomizingMetaProperties
	{
        /// <summary>
        /// This constant is separate from the NS_SYSTEM constant in DocumentMetaProperties, even
        /// though both hold "System"; changing one does not change the other.
        /// </summary>
        public const string NS_SYSTEM = "System";
        /// <summary>
        /// Concatenating two constants gives a constant, so this evaluates at compile time to
        /// "System.Main".
        /// </summary>
        public const string NS_SYSTEM_MAIN = NS_SYSTEM + ".Main";

        public const string PROPERTY_NAME_SOURCECODE = "SOURCECODE";
        /// <summary>
        /// Each Guid is parsed when the class is initialized, so a malformed literal shows up as a
        /// type initialization failure the first time any member of the class is touched.
        /// </summary>
        public static Guid PROPERTY_UID_SOURCECODE = Guid.Parse("cc549329-6c24-40be-b558-583a37105e99");

        public const string PROPERTY_NAME_KERNEL_VERSION = "KERNEL_VERSION";
        public static Guid PROPERTY_UID_KERNEL_VERSION = Guid.Parse("474f4e94-107c-4ae7-9bd7-d898bc943c14");
        
        public const string PROPERTY_NAME_ASSEMBLYFILE = "ASSEMBLYFILE";
        public static Guid PROPERTY_UID_ASSEMBLYFILE = Guid.Parse("26317e71-a9af-441d-812a-65a0268f84a0");

		public const string PROPERTY_NAME_COMMENT = "COMMENT";
		public static Guid PROPERTY_UID_COMMENT = Guid.Parse("8e955936-e365-4b1f-9896-5b6bce6db76a");

		public const string PROPERTY_NAME_ORIGIN = "ORIGIN";
		public static Guid PROPERTY_UID_ORIGIN = Guid.Parse("ba2bc0b6-782b-48b6-a395-21b1d1d808dc");

		public const string PROPERTY_NAME_RELEASED = "RELEASED";
		public static Guid PROPERTY_UID_RELEASED = Guid.Parse("bffac936-4c69-4025-9788-0d626e1ac9d7");

        public const string PROPERTY_NAME_VERSIONMINOR = "VERSIONMINOR";
        public static Guid PROPERTY_UID_VERSIONMINOR = Guid.Parse("fd6013f2-abca-4371-bf12-9200edb35484");

        public const string PROPERTY_NAME_VERSIONMAJOR = "VERSIONMAJOR";
        public static Guid PROPERTY_UID_VERSIONMAJOR = Guid.Parse("01e8c65a-c809-40cf-8c1b-8f7cd9173869");

        public const string PROPERTY_NAME_ASSEMBLYUIFILE = "ASSEMBLYUIFILE";
		public static Guid PROPERTY_UID_ASSEMBLYUIFILE = Guid.Parse("35707488-5cea-477d-8891-de862bd7d392");

        public const string PROPERTY_NAME_VERSIONREVISION = "VERSIONREVISION";
        public static Guid PROPERTY_UID_VERSIONREVISION = Guid.Parse("55db5b11-5d15-4f86-9ce1-1e05f740981b");

        /// <summary>
        /// Returns a fresh list per call. Each property is appended right after it is configured,
        /// so the list order is source code, kernel version, assembly file, UI assembly file,
        /// comment, origin, released, minor, major, revision. This differs from the order in which
        /// the constants are declared.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaProperty> result = new CYVIVEXClassList<MetaProperty>();

			SystemDesignMetaProperty PROPERTY_SOURCECODE = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.SourceCode,
				PROPERTY_NAME_SOURCECODE,
				NS_SYSTEM,
				PROPERTY_UID_SOURCECODE,
				false,
				0);
			PROPERTY_SOURCECODE.Description = "Source Code";
			// Only the source-code property in this list sets ByteStreamType, here to Compressed;
			// the others keep whatever the factory assigns.
			PROPERTY_SOURCECODE.ByteStreamType = ByteStreamTypes.Compressed;

			result.Add(PROPERTY_SOURCECODE);

			SystemDesignMetaProperty PROPERTY_KERNEL_VERSION = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.Integer,
				PROPERTY_NAME_KERNEL_VERSION,
				NS_SYSTEM_MAIN,
				PROPERTY_UID_KERNEL_VERSION,
				false,
				0);
			PROPERTY_KERNEL_VERSION.Description = "Kernel Version";
            // Links the integer kernel version to a selective list whose UID is looked up through
            // SystemUIDProvider from SystemObjects.SSL_KERNEL_VERSION; the lookup runs on every
            // call to this method.
            PROPERTY_KERNEL_VERSION.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.SSL_KERNEL_VERSION));
            result.Add(PROPERTY_KERNEL_VERSION);

            SystemDesignMetaProperty PROPERTY_ASSEMBLYFILE = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_ASSEMBLYFILE,
                NS_SYSTEM,
                PROPERTY_UID_ASSEMBLYFILE,
                false,
                0);
            PROPERTY_ASSEMBLYFILE.Description = "Assembly File";

            result.Add(PROPERTY_ASSEMBLYFILE);

			SystemDesignMetaProperty PROPERTY_ASSEMBLYUIFILE = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.Text,
				PROPERTY_NAME_ASSEMBLYUIFILE,
				NS_SYSTEM,
				PROPERTY_UID_ASSEMBLYUIFILE,
				false,
				0);
			PROPERTY_ASSEMBLYUIFILE.Description = "Assembly UI File";

			result.Add(PROPERTY_ASSEMBLYUIFILE);

            SystemDesignMetaProperty PROPERTY_COMMENT = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_COMMENT,
                NS_SYSTEM,
                PROPERTY_UID_COMMENT,
                false,
                0);
            PROPERTY_COMMENT.Description = "Comment";
            
			result.Add(PROPERTY_COMMENT);

			SystemDesignMetaProperty PROPERTY_ORIGIN = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.MetaReference,
				PROPERTY_NAME_ORIGIN,
				NS_SYSTEM,
				PROPERTY_UID_ORIGIN,
				false,
				0);
			// ORIGIN is the only MetaReference-typed property in this list and the only one whose
			// IndexType is set.
			PROPERTY_ORIGIN.IndexType = PropertyIndexTypes.StringAndReference;
			PROPERTY_ORIGIN.Description = "Original Customizing";
			// The reference target comes from SystemDefinitions_V400.REF_UID_SYSREF_VERSION and is
			// read from that class each time this runs.
			PROPERTY_ORIGIN.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_VERSION);

            result.Add(PROPERTY_ORIGIN);

            SystemDesignMetaProperty PROPERTY_RELEASED = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Boolean,
                PROPERTY_NAME_RELEASED,
                NS_SYSTEM,
                PROPERTY_UID_RELEASED,
                false,
                0);
            PROPERTY_RELEASED.Description = "Released";

            result.Add(PROPERTY_RELEASED);

            // The three version parts are separate Integer properties. Minor is created and added
            // before major and revision, so code that relies on list position must not assume
            // major comes first.
            SystemDesignMetaProperty PROPERTY_VERSIONMINOR = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Integer,
                PROPERTY_NAME_VERSIONMINOR,
                NS_SYSTEM,
                PROPERTY_UID_VERSIONMINOR,
                false,
                0);
            PROPERTY_VERSIONMINOR.Description = "Minor";

            result.Add(PROPERTY_VERSIONMINOR);

            SystemDesignMetaProperty PROPERTY_VERSIONMAJOR = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Integer,
                PROPERTY_NAME_VERSIONMAJOR,
                NS_SYSTEM,
                PROPERTY_UID_VERSIONMAJOR,
                false,
                0);
            PROPERTY_VERSIONMAJOR.Description = "Major";

            result.Add(PROPERTY_VERSIONMAJOR);

            // VERSIONREVISION is declared among the constants right after ASSEMBLYUIFILE, but it
            // is the last property added.
            SystemDesignMetaProperty PROPERTY_VERSIONREVISION = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Integer,
                PROPERTY_NAME_VERSIONREVISION,
                NS_SYSTEM,
                PROPERTY_UID_VERSIONREVISION,
                false,
                0);
            PROPERTY_VERSIONREVISION.Description = "Revision";

            result.Add(PROPERTY_VERSIONREVISION);

            return result;
        }
	}
}
