using CYVIVEX.Kernel;
using CYVIVEX.Data.SystemDefinitions.V440a;
using System;
using System.Collections.Generic;

namespace CYVIVEX.Data.SystemDefinitions.V450
{
	internal class SystemDefinitions_V450a : SystemDefinitions_V440a
	{
		private static readonly Version VERSION = new Version(4, 5, 0, 4);

		public override Version Version
		{
			get
			{
				return VERSION;
			}
		}
		protected override LiveValueDataPointMetaClass CreateLiveValueDataPointMetaClass(CYVIVEXEnvironment env)
		{
			return new LiveValueDataPointMetaClass450(env);
		}

		public override CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment env)
		{
			// A null base list becomes a new list, so the V450 properties are always added after
			// any inherited ones.
			CYVIVEXClassList<MetaProperty> retList = base.DefineSystemMetaProperties(env) ?? new CYVIVEXClassList<MetaProperty>();
			retList.AddRange(MetaProperties_V450.DefineSystemMetaProperties(env));

			return retList;
		}
	}
}
