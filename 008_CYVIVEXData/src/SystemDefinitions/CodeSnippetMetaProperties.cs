/*
 * Builds the four design-time properties for code snippets (a short text, a menu category, a
 * shortcut and the snippet body), all in the namespace "System.Main.Code", and returns them in one
 * list. Each property pairs a name constant with a fixed Guid, is created by a
 * SystemDesignMetaProperty factory, and then gets its Description. A new list is built on every
 * call to DefineSystemMetaProperties.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CodeSnippetMetaProperties
	{
        /// <summary>
        /// Shared namespace argument for all four properties built below.
        /// </summary>
        public const string NS_SYSTEM_MAIN_CODE = "System.Main.Code";

		public const string PROPERTY_NAME_SHORT_TEXT = "SHORT_TEXT";
		/// <summary>
		/// Parsed once when the class is first initialized. Each PROPERTY_UID_ field here goes with
		/// the PROPERTY_NAME_ constant just above it, and the two are passed together to the
		/// factory.
		/// </summary>
		public static Guid PROPERTY_UID_SHORT_TEXT = Guid.Parse("E884564E-60E1-4F68-A354-38B5427E4195");
		
		public const string PROPERTY_NAME_MENU_CATEGORY = "MENU_CATEGORY";
		public static Guid PROPERTY_UID_MENU_CATEGORY = Guid.Parse("A6C661EA-9379-422B-9335-82D1C69D9DEC");

		public const string PROPERTY_NAME_SHORTCUT = "SHORTCUT";
		public static Guid PROPERTY_UID_SHORTCUT = Guid.Parse("64E19CEF-9F37-4825-A1DB-235C8440B85E");

		public const string PROPERTY_NAME_SNIPPET = "SNIPPET";
		public static Guid PROPERTY_UID_SNIPPET = Guid.Parse("937C9710-ECD3-4FFF-A680-E9500DB5E3C9");

        public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
        {
            CYVIVEXClassList<MetaProperty> result = new CYVIVEXClassList<MetaProperty>();

            // The string factory takes no property type argument; its last three arguments here
            // are false, 0 and 255, the same as for the menu category below.
            MetaProperty PROPERTY_SHORT_TEXT = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
                environment
                , PROPERTY_NAME_SHORT_TEXT
                , NS_SYSTEM_MAIN_CODE
                , PROPERTY_UID_SHORT_TEXT
                , false
                , 0
                , 255);
            PROPERTY_SHORT_TEXT.Description = "Shorttexts";

            MetaProperty PROPERTY_MENU_CATEGORY = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
                environment
                , PROPERTY_NAME_MENU_CATEGORY
                , NS_SYSTEM_MAIN_CODE
                , PROPERTY_UID_MENU_CATEGORY
                , false
                , 0
                , 255);
            PROPERTY_MENU_CATEGORY.Description = "Category";
            
            // Built the same way as the two string properties above, except that its final
            // argument is 25 rather than 255.
            MetaProperty PROPERTY_SHORTCUT = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(
                environment
                , PROPERTY_NAME_SHORTCUT
                , NS_SYSTEM_MAIN_CODE
                , PROPERTY_UID_SHORTCUT
                , false
                , 0
                , 25);
            PROPERTY_SHORTCUT.Description = "Shortcut";
            
            // Unlike the three string properties, the snippet body comes from the general factory,
            // which takes PropertyTypes.Text explicitly in place of a trailing number.
            MetaProperty PROPERTY_SNIPPET = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
                environment,
                PropertyTypes.Text,
                PROPERTY_NAME_SNIPPET,
                NS_SYSTEM_MAIN_CODE,
                PROPERTY_UID_SNIPPET,
                false,
                0);
            PROPERTY_SNIPPET.Description = "Code Snippet";

            // The list is filled in this order: short text, menu category, shortcut, snippet.
            result.Add(PROPERTY_SHORT_TEXT);
            result.Add(PROPERTY_MENU_CATEGORY);
            result.Add(PROPERTY_SHORTCUT);
            result.Add(PROPERTY_SNIPPET);

            return result;
        }
    }
}
