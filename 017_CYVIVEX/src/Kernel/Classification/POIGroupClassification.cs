/*
 * Reads a POI group's identifier and description from the properties POI_GROUP_ID and DESCR, and
 * adds both names to the preload list of the geo base.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel.Classification
{
	public class POIGroupClassification : GeoClassification, IPOIGroupClassification
	{
		public static Guid GUID = new Guid("5CA1BCED-C2C4-42AC-B548-DB7E9359A38F");
		public static String GROUPID_NAME = "POI_GROUP_ID";
		public static String DESCRIPTION_NAME = "DESCR";
		public override Guid ClassificationUID { get { return GUID; } }

		protected override IEnumerable<string> PropertiesToPreload
		{
			get
			{
				List<string> preloadProperties = new List<string>();
				preloadProperties.Add(GROUPID_NAME);
				preloadProperties.Add(DESCRIPTION_NAME);

				// Group names come first, followed by whatever the geo base preloads.
				preloadProperties.AddRange(base.PropertiesToPreload);

				return preloadProperties;
			}
		}

		public POIGroupClassification (string sessionId)
			: base(sessionId)
		{
		}

		public bool TryGetID(IContent content, out Guid? uid)
		{
			// uid starts as Guid.Empty, so a failed lookup leaves that value, while a found
			// property holding null sets uid to null.
			uid = Guid.Empty;

			IProperty<Guid?> uidProperty;
			if (TryGetProperty<Guid?>(content, GROUPID_NAME, out uidProperty))
			{
				uid = uidProperty.Value;

				return true;
			}
			return false;
		}

		public bool TryGetDescription(IContent content, out string description)
		{
			description = null;

			IProperty<string> descrProperty;
			if (TryGetProperty<string>(content, DESCRIPTION_NAME, out descrProperty))
			{
				description = descrProperty.Value;

				return true;
			}
			return false;
		}
	}
}
