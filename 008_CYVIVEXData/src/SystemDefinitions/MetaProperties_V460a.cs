/*
 * Declares the UIDs, names and namespace of the action method name and method owner meta
 * properties, and builds both as string system design meta properties. ActionMetaClass lists these
 * two UIDs, and this namespace matches that class's own.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class MetaProperties_V460a
    {
        #region MetaProperty Guid class members

        public static Guid PROPERTY_UID_METHODNAME = Guid.Parse("f3eef7e3-9aca-426a-bfb6-2a17c3ac43d0");
        public static Guid PROPERTY_UID_METHODOWNER = Guid.Parse("5a529a01-e1ac-4170-a72d-0a08a365f8c3");

        #endregion MetaProperty Guid class members

        #region Namespace class members

        /// <summary>
        /// Both properties below are built in this namespace.
        /// </summary>
        public const string NAMESPACE_UBIKACTION = "System.Action";

        #endregion Namespace class members

        #region Property Names


        public const string PROPERTY_NAME_METHODNAME = "METHODNAME";
        public const string PROPERTY_NAME_METHODOWNER = "METHODOWNER";
        #endregion Property Names

        /// <summary>
        /// Builds a new list on each call, with method name first and method owner second.
        /// </summary>
        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaProperty> metaPropertyList = new CYVIVEXClassList<MetaProperty>();

            // Both properties use the same false, 0, 255 arguments; only name, UID and description
            // differ.
            SystemDesignMetaProperty methodname = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PROPERTY_NAME_METHODNAME,
                NAMESPACE_UBIKACTION,
                PROPERTY_UID_METHODNAME,
                false,
                0, 255);
            methodname.Description = "Method Name";

            SystemDesignMetaProperty methodownername = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment,
                PROPERTY_NAME_METHODOWNER,
                NAMESPACE_UBIKACTION,
                PROPERTY_UID_METHODOWNER,
                false,
                0, 255);
            methodownername.Description = "Method Owner (Class)";

            metaPropertyList.Add(methodname);
            metaPropertyList.Add(methodownername);

            return metaPropertyList;
        }
    }
}
