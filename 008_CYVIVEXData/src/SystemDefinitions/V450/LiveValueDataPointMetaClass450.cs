/*
 * Extends the live value data point metaclass by appending the description and unit property uids,
 * in that order, to the ids the base returns.
 */
using CYVIVEX.Kernel;
using System;
using System.Collections.Generic;

namespace CYVIVEX.Data.SystemDefinitions.V450
{
	public class LiveValueDataPointMetaClass450 : LiveValueDataPointMetaClass
	{
		public LiveValueDataPointMetaClass450(CYVIVEXEnvironment environment) : base(environment)
		{
		}

		protected override List<Guid> GetMetaProperties()
		{
			var metaProps = base.GetMetaProperties();
			metaProps.Add(MetaProperties_V450.PROPERTY_UID_LIVE_VALUE_DESCR);
			metaProps.Add(MetaProperties_V450.PROPERTY_UID_LIVE_VALUE_UNIT);
			return metaProps;
		}
	}
}
