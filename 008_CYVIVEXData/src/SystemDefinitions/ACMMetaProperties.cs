/*
 * Builds the system meta properties for the access-control model. The namespace, name and UID
 * constants give each property a fixed identity, and the one method, DefineSystemMetaProperties,
 * reads them. The method creates each property through
 * SystemDesignMetaProperty.CreateSystemDesignMetaProperty with a data type, name, namespace and
 * UID, then sets its description. Reference-typed properties also get a reference target, and some
 * integer properties get a selectable list. It collects all thirty properties into one list and
 * returns it, so the caller decides how they are stored or registered.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Data.Initialize;

namespace CYVIVEX.Data.SystemDefinitions
{
	/// <summary>
	/// Holds only constants, static UIDs and a static factory method, so nothing in it depends on
	/// instance state.
	/// </summary>
	public class ACMMetaProperties
	{
		// Namespaces
		public const string NS_SYSTEM = "System";
		/// <summary>
		/// Every property created below takes one of these five namespaces, and that namespace is
		/// passed next to the property name on creation.
		/// </summary>
		public const string NS_SYSTEM_ACM = "System.ACM";
		public const string NS_SYSTEM_VIEW = "System.View";
		public const string NS_SYSTEM_MAIN_UBIKSESSION = "System.Main.UBIKSession";
		public const string NS_SYSTEM_MOBILE_PRESET = "System.Mobile.Preset";

		// Property names
		public const string PROPERTY_NAME_METADEFINITION = "METADEFINITION";
		public const string PROPERTY_NAME_VIEW = "VIEW";
		public const string PROPERTY_NAME_USERGROUPS = "XML_USERGROUPS";
		public const string PROPERTY_NAME_PERSISTENTMETADEFS = "PERSISTENTMETADEFS";
		public const string PROPERTY_NAME_DELETE_CONFIG = "DELETE_CONFIG";
		public const string PROPERTY_NAME_CREATIONENABLED = "CREATIONENABLED";
		public const string PROPERTY_NAME_READONLY = "READONLY";
		public const string PROPERTY_NAME_DEFMETACLASS = "DEFMETACLASS";
		public const string PROPERTY_NAME_APPLICATIONNAME = "APPLICATIONNAME";
		public const string PROPERTY_NAME_CONTEXTNAME = "CONTEXTNAME";
		public const string PROPERTY_NAME_REF_PRESET = "REF_PRESET";
		public const string PROPERTY_NAME_KEY = "KEY";
		public const string PROPERTY_NAME_VALUE_INT = "VALUE_INT";
		public const string PROPERTY_NAME_VALUE_DOUBLE = "VALUE_DOUBLE";
		public const string PROPERTY_NAME_VALUE_STR = "VALUE_STR";
		public const string PROPERTY_NAME_VALUE_BOOL = "VALUE_BOOL";
		public const string PROPERTY_NAME_QUERY = "QUERY";
		public const string PROPERTY_NAME_REFERENCE = "REFERENCE";
		public const string PROPERTY_NAME_REVERSEREFTYPE = "REVERSEREFTYPE";
		public const string PROPERTY_NAME_REVERSE = "REVERSE";
		public const string PROPERTY_NAME_FILTER_QUERY = "FILTER_QUERY";
		public const string PROPERTY_NAME_COMPARE_VALUE = "COMPARE_VALUE";
		public const string PROPERTY_NAME_LOCKSTATUS = "LOCKSTATUS";
		public const string PROPERTY_NAME_PRIORITY = "PRIORITY";
		public const string PROPERTY_NAME_ACMVISIBILITY = "ACMVISIBILITY";
		public const string PROPERTY_NAME_INITIALVALUE = "INITIALVALUE";
		public const string PROPERTY_NAME_GLOBAL = "GLOBAL";
		public const string PROPERTY_NAME_REF_PRESET_USERGROUP = "REF_PRESET_USERGROUP";
		/// <summary>
		/// This name and PROPERTY_NAME_VIEW_INHERIT are both "INHERIT". The two properties differ
		/// only by namespace (System.ACM here, System.View there) and by UID, so a lookup on the
		/// name alone cannot tell them apart.
		/// </summary>
		public const string PROPERTY_NAME_CONTEXT_INHERIT = "INHERIT";
		public const string PROPERTY_NAME_VIEW_INHERIT = "INHERIT";

		// Property UIDs
		public static Guid PROPERTY_UID_METADEFINITION = Guid.Parse("aec4d131-480d-4af7-9156-68afd3f6f026");
		/// <summary>
		/// Each UID is parsed once when the class's static fields are initialised. If an edited UID
		/// is not a well-formed GUID string, Guid.Parse throws and reading any of these fields
		/// fails with a TypeInitializationException. A new UID must also differ from every other
		/// one here.
		/// </summary>
		public static Guid PROPERTY_UID_VIEW = Guid.Parse("502a68e5-03d4-44d8-92c6-6bac93db25fa");
		public static Guid PROPERTY_UID_USERGROUPS = Guid.Parse("8f22d713-b7c8-4b23-85f5-014082caba36");
		public static Guid PROPERTY_UID_PERSISTENTMETADEFS = Guid.Parse("3cb19e46-0a15-4f11-96e2-aaa66f55e6bf");
		public static Guid PROPERTY_UID_DELETE_CONFIG = Guid.Parse("48b3ef02-2004-412d-8632-222b096c550b");
		public static Guid PROPERTY_UID_CREATIONENABLED = Guid.Parse("66f46735-c091-4e58-b2ea-1f519819a852");
		public static Guid PROPERTY_UID_READONLY = Guid.Parse("94b1cb46-67ed-40be-ae44-ba221da10eda");
		public static Guid PROPERTY_UID_DEFMETACLASS = Guid.Parse("5f2febf4-8c63-4906-bc64-88bc39c563e3");
		public static Guid PROPERTY_UID_APPLICATIONNAME = Guid.Parse("4f7752de-51ec-4862-aa9a-b8aee6c6c1a0");
		public static Guid PROPERTY_UID_CONTEXTNAME = Guid.Parse("0ffc4a53-7229-4bd8-bab2-40e73df2f808");
		public static Guid PROPERTY_UID_REF_PRESET = Guid.Parse("8ab817b3-afc8-41c2-81c3-52ed8b51d0ed");
		public static Guid PROPERTY_UID_KEY = Guid.Parse("a297ea1b-8d5c-4932-a788-80d02c911044");
		public static Guid PROPERTY_UID_VALUE_INT = Guid.Parse("64766a0a-cb0d-4391-99f6-309a8ad29c81");
		public static Guid PROPERTY_UID_VALUE_DOUBLE = Guid.Parse("d1e9d780-d2a3-49b8-8c2b-859f8c691b86");
		public static Guid PROPERTY_UID_VALUE_STR = Guid.Parse("fd46d3a4-2b3c-4e81-ad4f-fadba9f156a2");
		public static Guid PROPERTY_UID_VALUE_BOOL = Guid.Parse("55ceb02e-5e38-4625-a331-7e2923da5d03");
		public static Guid PROPERTY_UID_QUERY = Guid.Parse("9ae60928-a9a2-49e8-bb6f-8805123b79c3");
		public static Guid PROPERTY_UID_REFERENCE = Guid.Parse("f47bfc51-17d1-46c6-ac54-f65ebb38a2ac");
		public static Guid PROPERTY_UID_REVERSEREFTYPE = Guid.Parse("778d4b0f-a93c-49ad-8fef-023321a71677");
		public static Guid PROPERTY_UID_REVERSE = Guid.Parse("4b6045d5-3911-4aa5-bbf1-5c39413b7a67");
		public static Guid PROPERTY_UID_FILTER_QUERY = Guid.Parse("f37bea18-7d0c-4f93-ad6a-11aefffff249");
		public static Guid PROPERTY_UID_COMPARE_VALUE = Guid.Parse("0b4e94b3-81cf-4586-8d35-12bd2d7ba1fb");
		public static Guid PROPERTY_UID_LOCKSTATUS = Guid.Parse("8b5abcfd-b397-4f86-a1ee-22bff6236a25");
		public static Guid PROPERTY_UID_PRIORITY = Guid.Parse("7d007286-7f14-4349-bc07-f0d09f9ba565");
		public static Guid PROPERTY_UID_ACMVISIBILITY = Guid.Parse("711d9f9f-ab76-4fcb-8807-8539b8e5cf79");
		public static Guid PROPERTY_UID_INITIALVALUE = Guid.Parse("ea08219c-95a5-4111-9c01-b51e285c03a1");
		public static Guid PROPERTY_UID_GLOBAL = Guid.Parse("98d670f3-b7cd-4362-888f-10cc3977170e");
		public static Guid PROPERTY_UID_REF_PRESET_USERGROUP = Guid.Parse("9495de0d-a747-4b8f-8942-3fdd6ce894bc");
		/// <summary>
		/// Guid.Parse ignores letter case, so these upper-case strings give the same kind of value
		/// as the lower-case ones above. Comparing the resulting Guid values is unaffected by the
		/// casing.
		/// </summary>
		public static Guid PROPERTY_UID_CONTEXT_INHERIT = Guid.Parse("71505BED-131A-4BBE-AA83-5D60DA910BDE");
		public static Guid PROPERTY_UID_VIEW_INHERIT = Guid.Parse("E6AA62AC-2A4A-4CE7-9782-6D5D360AEFAF");

		/// <summary>
		/// The result depends on the environment only through what the factory does with it. The
		/// types, names, namespaces, UIDs and settings are all fixed in this method, so each call
		/// asks for the same thirty definitions.
		/// </summary>
		public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
		{
			// Stays empty until the Add block at the end, so every property is fully configured
			// before it enters the list.
			var result = new CYVIVEXClassList<MetaProperty>();
			// create system metaproperties
			var metaDefinition = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_BLOB,
				ACMMetaProperties.PROPERTY_NAME_METADEFINITION,
				ACMMetaProperties.NS_SYSTEM_ACM,
				PROPERTY_UID_METADEFINITION,
				false,
				0);
			// Descriptions are plain English labels. They are set after creation because the
			// factory call takes no description argument.
			metaDefinition.Description = "Meta definitions";
			// Unlike most properties, this one passes 20 as the last factory argument; filterQuery
			// and acmVisibility pass 10 and all the others pass 0. Every property passes false as
			// the second-to-last argument.
			var view = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_METAREFERENCETYPE,
				ACMMetaProperties.PROPERTY_NAME_VIEW,
				ACMMetaProperties.NS_SYSTEM,
				PROPERTY_UID_VIEW,
				false,
				20);
			// Each of the nine TYPE_METAREFERENCETYPE properties sets IndexType to NONE.
			// Properties of other types leave IndexType at whatever the factory gives them.
			view.IndexType = PropertyIndexTypes.NONE;
			view.Description = "View";
			// Sets the target this reference points to. viewInherit is given the same
			// REF_UID_SYSREF_VIEW target, so both properties refer to the same kind of object.
			view.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_VIEW);
			// A blob in the System.Main.UBIKSession namespace. Its name constant is
			// XML_USERGROUPS, not USERGROUPS, so lookups must use the constant rather than the
			// field name.
			var userGroups = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_BLOB,
				ACMMetaProperties.PROPERTY_NAME_USERGROUPS,
				ACMMetaProperties.NS_SYSTEM_MAIN_UBIKSESSION,
				PROPERTY_UID_USERGROUPS,
				false,
				0);
			userGroups.Description = "User groups";
			var persistentMetadefs = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_BOOL,
				ACMMetaProperties.PROPERTY_NAME_PERSISTENTMETADEFS,
				ACMMetaProperties.NS_SYSTEM_ACM,
				PROPERTY_UID_PERSISTENTMETADEFS,
				false,
				0);
			persistentMetadefs.Description = "Persistent meta definitions";
			var deleteConfig = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_INTEGER,
				ACMMetaProperties.PROPERTY_NAME_DELETE_CONFIG,
				ACMMetaProperties.NS_SYSTEM_MAIN_UBIKSESSION,
				PROPERTY_UID_DELETE_CONFIG,
				false,
				0);
			deleteConfig.Description = "Configuration of deletion rights";
			// The selective list, found through SystemUIDProvider, constrains the integer values
			// offered for this property. Four integer properties get one: deleteConfig,
			// compareValue, lockStatus and acmVisibility, each with a different list.
			deleteConfig.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.SELECTIVELIST_SELECTABLE_INTEGERS_DB_CONFIGKEY));
			var creationEnabled = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_BOOL,
				ACMMetaProperties.PROPERTY_NAME_CREATIONENABLED,
				ACMMetaProperties.NS_SYSTEM_ACM,
				PROPERTY_UID_CREATIONENABLED,
				false,
				0);
			creationEnabled.Description = "Creation enabled";
			var readOnly = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_BOOL,
				ACMMetaProperties.PROPERTY_NAME_READONLY,
				ACMMetaProperties.NS_SYSTEM,
				PROPERTY_UID_READONLY,
				false,
				0);
			readOnly.Description = "Readonly";
			var defMetaClass = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_METAREFERENCETYPE,
				ACMMetaProperties.PROPERTY_NAME_DEFMETACLASS,
				ACMMetaProperties.NS_SYSTEM,
				PROPERTY_UID_DEFMETACLASS,
				false,
				0);
			defMetaClass.IndexType = PropertyIndexTypes.NONE;
			defMetaClass.Description = "Meta object";
			// reverseRefType below uses the same REF_UID_SYSREF_METACLASS target, so both
			// properties point to the same kind of object.
			defMetaClass.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_METACLASS);
			var applicationName = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_STRING,
				ACMMetaProperties.PROPERTY_NAME_APPLICATIONNAME,
				ACMMetaProperties.NS_SYSTEM_ACM,
				PROPERTY_UID_APPLICATIONNAME,
				false,
				0);
			applicationName.Description = "Application name";
			var contextName = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_STRING,
				ACMMetaProperties.PROPERTY_NAME_CONTEXTNAME,
				ACMMetaProperties.NS_SYSTEM_ACM,
				PROPERTY_UID_CONTEXTNAME,
				false,
				0);
			contextName.Description = "Context name";
			// refPreset and refPresetUsergroup share the System.Mobile.Preset namespace but point
			// to different targets: REF_UID_SYSREF_PRESET here, and
			// REF_UID_SYSREF_PRESET_USERGROUP there.
			var refPreset = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_METAREFERENCETYPE,
				ACMMetaProperties.PROPERTY_NAME_REF_PRESET,
				ACMMetaProperties.NS_SYSTEM_MOBILE_PRESET,
				PROPERTY_UID_REF_PRESET,
				false,
				0);
			refPreset.IndexType = PropertyIndexTypes.NONE;
			refPreset.Description = "Preset";
			refPreset.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_PRESET);
			// KEY starts a group in System.Mobile.Preset with four typed value slots: integer,
			// double, bool and string. Each slot is its own property, so this method does not
			// decide which slot holds a given value.
			var key = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_INTEGER,
				ACMMetaProperties.PROPERTY_NAME_KEY,
				ACMMetaProperties.NS_SYSTEM_MOBILE_PRESET,
				PROPERTY_UID_KEY,
				false,
				0);
			key.Description = "Key";
			var valueInt = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_INTEGER,
				ACMMetaProperties.PROPERTY_NAME_VALUE_INT,
				ACMMetaProperties.NS_SYSTEM_MOBILE_PRESET,
				PROPERTY_UID_VALUE_INT,
				false,
				0);
			valueInt.Description = "Integer value";
			var valueDouble = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_DOUBLE,
				ACMMetaProperties.PROPERTY_NAME_VALUE_DOUBLE,
				ACMMetaProperties.NS_SYSTEM_MOBILE_PRESET,
				PROPERTY_UID_VALUE_DOUBLE,
				false,
				0);
			valueDouble.Description = "Double value";
			var valueBool = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_BOOL,
				ACMMetaProperties.PROPERTY_NAME_VALUE_BOOL,
				ACMMetaProperties.NS_SYSTEM_MOBILE_PRESET,
				PROPERTY_UID_VALUE_BOOL,
				false,
				0);
			valueBool.Description = "Boolean value";
			var valueStr = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_STRING,
				ACMMetaProperties.PROPERTY_NAME_VALUE_STR,
				ACMMetaProperties.NS_SYSTEM_MOBILE_PRESET,
				PROPERTY_UID_VALUE_STR,
				false,
				0);
			valueStr.Description = "String value";
			// QUERY points to REF_UID_SYSREF_QUERY, while FILTER_QUERY below points to
			// REF_UID_REF_QUERY_SCOPE. The two query references therefore have different targets
			// and different namespaces (System.View and System.ACM).
			var query = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_METAREFERENCETYPE,
				ACMMetaProperties.PROPERTY_NAME_QUERY,
				ACMMetaProperties.NS_SYSTEM_VIEW,
				PROPERTY_UID_QUERY,
				false,
				0);
			query.IndexType = PropertyIndexTypes.NONE;
			query.Description = "Query";
			query.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_QUERY);
			// Although it is named REFERENCE, this property is TYPE_STRING. So neither
			// SetMetaReferenceID nor the IndexType change is applied to it.
			var reference = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_STRING,
				ACMMetaProperties.PROPERTY_NAME_REFERENCE,
				ACMMetaProperties.NS_SYSTEM,
				PROPERTY_UID_REFERENCE,
				false,
				0);
			reference.Description = "Reference";
			var reverseRefType = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_METAREFERENCETYPE,
				ACMMetaProperties.PROPERTY_NAME_REVERSEREFTYPE,
				ACMMetaProperties.NS_SYSTEM,
				PROPERTY_UID_REVERSEREFTYPE,
				false,
				0);
			reverseRefType.IndexType = PropertyIndexTypes.NONE;
			reverseRefType.Description = "Reverse reference type";
			// Same target as defMetaClass. The boolean REVERSE property right after it is a
			// separate property, and no link between the two is set here.
			reverseRefType.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_METACLASS);
			var reverse = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_BOOL,
				ACMMetaProperties.PROPERTY_NAME_REVERSE,
				ACMMetaProperties.NS_SYSTEM,
				PROPERTY_UID_REVERSE,
				false,
				0);
			reverse.Description = "Reverse";
			// Lives in System.ACM and passes 10 as the last factory argument, the same value as
			// acmVisibility.
			var filterQuery = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_METAREFERENCETYPE,
				ACMMetaProperties.PROPERTY_NAME_FILTER_QUERY,
				ACMMetaProperties.NS_SYSTEM_ACM,
				PROPERTY_UID_FILTER_QUERY,
				false,
				10);
			filterQuery.IndexType = PropertyIndexTypes.NONE;
			filterQuery.Description = "Filter query";
			filterQuery.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_REF_QUERY_SCOPE);
			var compareValue = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_INTEGER,
				ACMMetaProperties.PROPERTY_NAME_COMPARE_VALUE,
				ACMMetaProperties.NS_SYSTEM_ACM,
				PROPERTY_UID_COMPARE_VALUE,
				false,
				0);
			compareValue.Description = "Compare value";
			// Uses the SELECTIVELIST_SELECTABLE_INTEGERS_NULL list, unlike the three other integer
			// properties that have a list.
			compareValue.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.SELECTIVELIST_SELECTABLE_INTEGERS_NULL));
			var lockStatus = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_INTEGER,
				ACMMetaProperties.PROPERTY_NAME_LOCKSTATUS,
				ACMMetaProperties.NS_SYSTEM_ACM,
				PROPERTY_UID_LOCKSTATUS,
				false,
				0);
			lockStatus.Description = "Lock status";
			// The lock status integers come from the
			// SELECTIVELIST_SELECTABLE_INTEGERS_METALOCKSTATUS list.
			lockStatus.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.SELECTIVELIST_SELECTABLE_INTEGERS_METALOCKSTATUS));
			// Like KEY and VALUE_INT, PRIORITY is an integer with no selective list set here, so
			// this code puts no limit on its range.
			var priority = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_INTEGER,
				ACMMetaProperties.PROPERTY_NAME_PRIORITY,
				ACMMetaProperties.NS_SYSTEM_ACM,
				PROPERTY_UID_PRIORITY,
				false,
				0);
			priority.Description = "Priority";
			var acmVisibility = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_INTEGER,
				ACMMetaProperties.PROPERTY_NAME_ACMVISIBILITY,
				ACMMetaProperties.NS_SYSTEM_VIEW,
				PROPERTY_UID_ACMVISIBILITY,
				false,
				10);
			acmVisibility.Description = "Visibility";
			// ACMVISIBILITY sits in System.View, not System.ACM, and gets the
			// SELECTIVELIST_SELECTABLE_INTEGERS_VISIBILITY list.
			acmVisibility.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.SELECTIVELIST_SELECTABLE_INTEGERS_VISIBILITY));
			// Stored as a string regardless of the type of the value it may describe.
			var initialValue = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_STRING,
				ACMMetaProperties.PROPERTY_NAME_INITIALVALUE,
				ACMMetaProperties.NS_SYSTEM,
				PROPERTY_UID_INITIALVALUE,
				false,
				0);
			initialValue.Description = "Initial value";
			var global = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_BOOL,
				ACMMetaProperties.PROPERTY_NAME_GLOBAL,
				ACMMetaProperties.NS_SYSTEM_MOBILE_PRESET,
				PROPERTY_UID_GLOBAL,
				false,
				0);
			global.Description = "Global";
			var refPresetUsergroup = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_METAREFERENCETYPE,
				ACMMetaProperties.PROPERTY_NAME_REF_PRESET_USERGROUP,
				ACMMetaProperties.NS_SYSTEM_MOBILE_PRESET,
				PROPERTY_UID_REF_PRESET_USERGROUP,
				false,
				0);
			refPresetUsergroup.IndexType = PropertyIndexTypes.NONE;
			refPresetUsergroup.Description = "Link to user group preset";
			refPresetUsergroup.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_PRESET_USERGROUP);
			// Gets the name "INHERIT" through PROPERTY_NAME_CONTEXT_INHERIT. It points to
			// REF_UID_SYSREF_CONTEXT, while viewInherit points to REF_UID_SYSREF_VIEW.
			var contextInherit = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_METAREFERENCETYPE,
				ACMMetaProperties.PROPERTY_NAME_CONTEXT_INHERIT,
				ACMMetaProperties.NS_SYSTEM_ACM,
				PROPERTY_UID_CONTEXT_INHERIT,
				false,
				0);
			contextInherit.IndexType = PropertyIndexTypes.NONE;
			contextInherit.Description = "Inheritance";
			contextInherit.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_CONTEXT);
			// The same description "Inheritance" is used for contextInherit, so the description
			// does not tell the two apart either.
			var viewInherit = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(
				environment,
				PropertyTypes.TYPE_METAREFERENCETYPE,
				ACMMetaProperties.PROPERTY_NAME_VIEW_INHERIT,
				ACMMetaProperties.NS_SYSTEM_VIEW,
				PROPERTY_UID_VIEW_INHERIT,
				false,
				0);
			viewInherit.IndexType = PropertyIndexTypes.NONE;
			viewInherit.Description = "Inheritance";
			viewInherit.SetMetaReferenceID(SystemDefinitions_V400.REF_UID_SYSREF_VIEW);

			// The list order follows the creation order above. A new property must be created,
			// configured and added here; if it is created but not added, it is silently left out
			// of the returned list.
			result.Add(metaDefinition);
			result.Add(view);
			result.Add(userGroups);
			result.Add(persistentMetadefs);
			result.Add(deleteConfig);
			result.Add(creationEnabled);
			result.Add(readOnly);
			result.Add(defMetaClass);
			result.Add(applicationName);
			result.Add(contextName);
			result.Add(refPreset);
			result.Add(key);
			result.Add(valueInt);
			result.Add(valueDouble);
			result.Add(valueBool);
			result.Add(valueStr);
			result.Add(query);
			result.Add(reference);
			result.Add(reverseRefType);
			result.Add(reverse);
			result.Add(filterQuery);
			result.Add(compareValue);
			result.Add(lockStatus);
			result.Add(priority);
			result.Add(acmVisibility);
			result.Add(initialValue);
			result.Add(global);
			result.Add(refPresetUsergroup);
			result.Add(contextInherit);
			result.Add(viewInherit);

			// A new list is built on each call, so a caller changing it does not affect later
			// calls.
			return result;
		}
	}
}
