/*
 * Adds the multi-marker search flag to the base RFID tag scan query metaclass, appending its uid
 * before the base defines the properties.
 */
using CYVIVEX.Kernel;
using System;
using System.Collections.Generic;

namespace CYVIVEX.Data.SystemDefinitions.V440a
{
	internal class RFIDTagScanQueryMetaClass : SystemDefinitions.RFIDTagScanQueryMetaClass
	{
		public RFIDTagScanQueryMetaClass(CYVIVEXEnvironment environment) : base(environment)
		{
		}

		public override void DefineMetaProperties(List<Guid> metaPropertyIds)
		{
			// A null list is replaced, and a list that is passed in is changed in place.
			if (metaPropertyIds == null)
			{
				metaPropertyIds = new List<Guid>();
			}
			metaPropertyIds.Add(MetaProperties_V440a.PROPERTY_UID_SUPPORT_MULTI_MARKERS);

			base.DefineMetaProperties(metaPropertyIds);
		}
	}
}
