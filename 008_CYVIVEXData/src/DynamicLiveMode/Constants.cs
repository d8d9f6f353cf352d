/*
 * Defines the fixed names of database columns and metadata properties as string constants, plus
 * GUIDs for some of those properties. The strings are compile-time constants. The GUIDs are parsed
 * from literals once, during the class's static initialization, so a malformed literal would fail
 * the type initialization on first use.
 */
using System;
namespace CYVIVEX.Data.DynamicLiveMode
{
    public class Constants
    {
        #region Konstanten

        /// <summary>
        /// ID, METAID and ARCHIVESTATUS end in _COLUMN_NAME; the rest end in _PROPERTY_NAME.
        /// Because these are const, their values are copied into every assembly compiled against
        /// them, so changing one means rebuilding those callers.
        /// </summary>
        public const string ID_COLUMN_NAME = "ID";
        public const string META_ID_COLUMN_NAME = "METAID";
        public const string METACLASS_PROPERTY_NAME = "METACLASS";
        public const string VERSION_PROPERTY_NAME = "VERSION";
        public const string TENANT_PROPERTY_NAME = "TENANT";
        public const string ARCHIVE_STATUS_COLUMN_NAME = "ARCHIVESTATUS";
        public const string DELSTATUS_PROPERTY_NAME = "DELSTATUS";
        public const string NAME_PROPERTY_NAME = "NAME";
        public const string INDEX_COUNT_PROPERTY_NAME = "INDEXCOUNT";
        public const string INDEX_TYPE_PROPERTY_NAME = "INDEXTYPE";
        public const string CTS_PROPERTY_NAME = "CTS";
        public const string UTS_PROPERTY_NAME = "UTS";
        public const string CLASSTYPE_PROPERTY_NAME = "CLASSTYPE";
        public const string INHERITANCE_PROPERTY_NAME = "INHERIT";
        /// <summary>
        /// The column-width property is named STRLEN and the column-type property TYPE, so these
        /// two values do not echo their constant names.
        /// </summary>
        public const string COLUMN_WIDTH_PROPERTY_NAME = "STRLEN";
        public const string COLUMN_TYPE_PROPERTY_NAME = "TYPE";
        public const string CUSTOMIZING_VERSION_MAJOR_PROPERTY_NAME = "VERSIONMAJOR";
        public const string CUSTOMIZING_VERSION_MINOR_PROPERTY_NAME = "VERSIONMINOR";
        public const string CUSTOMIZING_VERSION_REVISION_PROPERTY_NAME = "VERSIONREVISION";
        public const string RELATION_RELATIONDATA_METACLASS_PROPERTY_NAME = "RELATIONDATAMETACLASS";
        public const string RELATIONDATA_LEFTUID_PROPERTY_NAME = "LEFTUID";
        public const string RELATIONDATA_RIGHTUID_PROPERTY_NAME = "RIGHTUID";
        public const string RELATION_TARGETTYPELEFT_PROPERTY_NAME = "TARGETTYPELEFT";
        public const string RELATION_TARGETTYPERIGHT_PROPERTY_NAME = "TARGETTYPERIGHT";
        public const string SYSTEMSETTING_KEY_PROPERTY_NAME = "KEY";
        public const string SYSTEMSETTING_VALUE_PROPERTY_NAME = "VALUE";

        /// <summary>
        /// Each of these ten GUIDs shares its prefix with a name constant above: DELSTATUS, NAME,
        /// INDEX_COUNT, INDEX_TYPE, CTS, UTS, CLASSTYPE, INHERITANCE, COLUMN_WIDTH and COLUMN_TYPE.
        /// The other names have no GUID here. They are static fields rather than const because a
        /// Guid cannot be a compile-time constant.
        /// </summary>
        public static Guid DELSTATUS_METAPROPERTY_UID = Guid.Parse("58891d6a-682a-43f1-a8ba-70e8100555e4");
        public static Guid NAME_METAPROPERTY_UID = Guid.Parse("4ec5281a-e0bd-4917-aff5-708352fc6953");
        public static Guid INDEX_COUNT_METAPROPERTY_UID = Guid.Parse("cd53a15e-641e-4379-a311-c853f8b2104e");
        public static Guid INDEX_TYPE_METAPROPERTY_UID = Guid.Parse("cc18da9c-e1f9-47b5-a803-db4969a5739a");
        public static Guid CTS_METAPROPERTY_UID = Guid.Parse("61908fe8-faee-4192-a7d1-37dec3f732dc");
        public static Guid UTS_METAPROPERTY_UID = Guid.Parse("bc06d2fc-0b3c-439b-84f9-9aa906809b40");
        public static Guid CLASSTYPE_METAPROPERTY_UID = Guid.Parse("a4d15e32-447f-4602-b098-cda1e2e610b0");
        public static Guid INHERITANCE_METAPROPERTY_UID = Guid.Parse("e416e55d-d790-46e2-b7da-932a61a21941");
        public static Guid COLUMN_WIDTH_METAPROPERTY_UID = Guid.Parse("28df61a0-6654-4965-b0aa-9de2293756c8");
        public static Guid COLUMN_TYPE_METAPROPERTY_UID = Guid.Parse("203e0895-9dd7-4b0e-aeec-5a293365afc2");

        #endregion //Konstanten
    }
}
