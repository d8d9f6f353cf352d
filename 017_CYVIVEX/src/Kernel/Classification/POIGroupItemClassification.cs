/*
 * Reads the parent group id of a POI group item from the nullable Guid property
 * PARENT_POI_GROUP_ID, the only property it preloads.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
	internal class POIGroupItemClassification : BaseClassification, IPOIGroupItemClassification
	{
		public static Guid GUID = new Guid("C776D15F-195B-4011-9A74-7586A098FA70");
		public static String PARENTGROUPID_NAME = "PARENT_POI_GROUP_ID";
		public override Guid ClassificationUID { get { return GUID; } }

		/// <summary>
		/// Unlike the other preload lists here, nothing from the base class is appended.
		/// </summary>
		protected override IEnumerable<string> PropertiesToPreload
		{
			get
			{
				List<string> preloadProperties = new List<string>();
				preloadProperties.Add(PARENTGROUPID_NAME);

				return preloadProperties;
			}
		}

		public POIGroupItemClassification (string sessionId)
			: base(sessionId)
		{
		}

		public bool TryGetParentID(IContent content, out Guid? parentUid)
		{
			// A failed lookup leaves parentUid at the Guid.Empty set here, whereas a found
			// property with no value sets it to null.
			parentUid = Guid.Empty;

			IProperty<Guid?> parentIdProperty;
			if (TryGetProperty<Guid?>(content, PARENTGROUPID_NAME, out parentIdProperty))
			{
				parentUid = parentIdProperty.Value;

				return true;
			}
			return false;
		}
	}
}
