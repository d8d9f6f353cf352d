/*
 * Holds the fixed uids and names of three System.Query properties: marker type, marker string and
 * the multi-marker search flag. Each call builds new property instances from them.
 * IdMarkerMetaClass uses the marker and marker type uids, and the two scan query metaclasses
 * attach the flag uid.
 */
using CYVIVEX.Kernel;
using System;
using CYVIVEX.Data.Initialize;

namespace CYVIVEX.Data.SystemDefinitions.V440a
{
	public class MetaProperties_V440a
	{
		public static Guid PROPERTY_UID_MARKER_TYPE =                Guid.Parse("1001015E-40B1-4C95-AAB2-82236098CA32");
		public static Guid PROPERTY_UID_MARKER =                      Guid.Parse("B28C0754-F2CF-4E58-B137-1FB3E1EC3C85");
		public static Guid PROPERTY_UID_SUPPORT_MULTI_MARKERS =      Guid.Parse("15E9B5D5-5306-4F1F-9D87-57EE262027DF");

		public const string QUERY_NAMESPACE = "System.Query";
		public const string PROPERTY_NAME_MARKER_TYPE = "MARKER_TYPE";
		public const string PROPERTY_NAME_MARKER = "MARKER";
		public const string PROPERTY_NAME_SUPPORT_MULTI_MARKERS = "SUPPORT_MULTI_MARKERS";

		public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
		{
			var retList = new CYVIVEXClassList<MetaProperty>();

			// Marker type is a selection property, and its choices come from the system list
			// resolved for Lst_MarkerTypeEnum.
			SystemDesignMetaProperty markerTypeInt = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.SELECT, PROPERTY_NAME_MARKER_TYPE, QUERY_NAMESPACE, PROPERTY_UID_MARKER_TYPE, false, 0);
			markerTypeInt.Description = "Marker Type";
			markerTypeInt.SetSelectiveList(SystemUIDProvider.GetSystemUID(SystemObjects.Lst_MarkerTypeEnum));
			// The marker or code text is limited to 255 characters.
			SystemDesignMetaProperty markerString = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_MARKER, QUERY_NAMESPACE, PROPERTY_UID_MARKER, false, 0, 255);
			markerString.Description = "Marker/Code";
			SystemDesignMetaProperty supportMultiMarkers = SystemDesignMetaProperty.CreateSystemDesignMetaProperty(environment, PropertyTypes.BOOL, PROPERTY_NAME_SUPPORT_MULTI_MARKERS, QUERY_NAMESPACE, PROPERTY_UID_SUPPORT_MULTI_MARKERS, false, 0);
			supportMultiMarkers.Description = "Enable multiple markers search";

			// The list is returned in the order marker type, marker, multi-marker flag.
			retList.Add(markerTypeInt);
			retList.Add(markerString);
			retList.Add(supportMultiMarkers);

			return retList;
		}
	}
}
