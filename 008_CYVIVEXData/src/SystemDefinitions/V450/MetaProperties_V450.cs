/*
 * Defines two string system properties in System.Interface for a live value's unit and
 * description. Both are capped at 255 characters and tagged with the live value attribute
 * classification. Each call builds new instances.
 */
using System;
using CYVIVEX.Kernel;
using System.Collections.Generic;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions.V450
{
	public class MetaProperties_V450
	{
		public static Guid PROPERTY_UID_LIVE_VALUE_UNIT =                       Guid.Parse(  "F5BCE20E-30ED-444F-B906-9E61DC804B68");
		public static Guid PROPERTY_UID_LIVE_VALUE_DESCR =                      Guid.Parse(  "B6D275CC-ADD5-4E61-AB4B-6ED1F12E69F1");
		
		public const string NAMESPACE = "System.Interface";
		public const string PROPERTY_NAME_LIVE_VALUE_UNIT = "UNIT";
		public const string PROPERTY_NAME_LIVE_VALUE_DESCR = "UI_DESCR";

		public static CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment environment)
		{
			var retList = new CYVIVEXClassList<MetaProperty>();

			SystemDesignMetaProperty liveValueUnit = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_LIVE_VALUE_UNIT, NAMESPACE, PROPERTY_UID_LIVE_VALUE_UNIT, false, 0, 255);
			liveValueUnit.Description = "Live Value Unit";
			liveValueUnit.DefineClassifications(new List<Guid>() { LiveValueAttributeClassification.GUID });

			// The only argument that differs from the unit property is the fifth, which is true
			// here and false for the unit.
			SystemDesignMetaProperty liveValueDescr = SystemDesignMetaProperty.CreateStringSystemDesignMetaProperty(environment, PROPERTY_NAME_LIVE_VALUE_DESCR, NAMESPACE, PROPERTY_UID_LIVE_VALUE_DESCR, true, 0, 255);
			liveValueDescr.Description = "Live Value Description";
			liveValueDescr.DefineClassifications(new List<Guid>() { LiveValueAttributeClassification.GUID });

			retList.Add(liveValueUnit);
			retList.Add(liveValueDescr);

			return retList;
		}

	}
}
