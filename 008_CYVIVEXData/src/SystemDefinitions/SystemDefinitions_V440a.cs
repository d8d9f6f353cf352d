using System;
using CYVIVEX.Data.SystemDefinitions.V440a;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	internal class SystemDefinitions_V440a : SystemDefinitions_V430a
	{
		public static readonly Version VERSION = new Version(4, 4, 0, 6);

		public override Version Version
		{
			get { return VERSION; }
		}

		protected IdMarkerMetaClass IdMarkerMetaClass { get; set; }
		protected LiveValueServerMetaClass LiveValueServerMetaClass { get; set; }

		protected override void SetMetaClassMembers(CYVIVEXEnvironment env)
		{
			// LiveValueServerMetaClass is created before the base call so it is already set if a
			// factory run from the base, such as CreateOPCServerMetaClass, reads it.
			// IdMarkerMetaClass is set afterwards.
			LiveValueServerMetaClass = new LiveValueServerMetaClass(env);
			base.SetMetaClassMembers(env);
			IdMarkerMetaClass = new IdMarkerMetaClass(env);
		}

		protected override IDMarkerScanQueryMetaClass CreateIDMarkerScanQueryMetaClass(CYVIVEXEnvironment env)
		{
			return new CYVIVEX.Data.SystemDefinitions.V440a.IDMarkerScanQueryMetaClass(env);
		}

		protected override RFIDTagScanQueryMetaClass CreateRFIDTagScanQueryMetaClass(CYVIVEXEnvironment env)
		{
			return new CYVIVEX.Data.SystemDefinitions.V440a.RFIDTagScanQueryMetaClass(env);
		}

		protected override OPCServerMetaClass CreateOPCServerMetaClass(CYVIVEXEnvironment env)
		{
			return new OPCServerMetaClass440(env, LiveValueServerMetaClass);
		}

		protected override OPCDataPointMetaClass CreateOPCDataPointMetaClass(CYVIVEXEnvironment env)
		{
			return new OPCDataPointMetaClass440(env);
		}

		protected override CYVIVEXClassList<MetaClass> GetMetaClassList()
		{
			var result = new CYVIVEXClassList<MetaClass>();
			result.AddRange(base.GetMetaClassList());
			// Works on a copy of the base list and places LiveValueServerMetaClass right after
			// SystemObjectMetaClass. For example, [A, SystemObject, B] becomes [A, SystemObject,
			// LiveValueServer, B, IdMarker].
			var index = result.IndexOf(SystemObjectMetaClass);
			result.Insert(index + 1, LiveValueServerMetaClass);
			result.Add(IdMarkerMetaClass);
			return result;
		}

		public override CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment env)
		{
			// A null base result is replaced by an empty list. The general V440a properties are
			// added before the classification ones.
			var result = base.DefineSystemMetaProperties(env) ?? new CYVIVEXClassList<MetaProperty>();
			result.AddRange(CYVIVEX.Data.SystemDefinitions.V440a.MetaProperties_V440a.DefineSystemMetaProperties(env));
			result.AddRange(CYVIVEX.Data.SystemDefinitions.V440a.ClassificationMetaProperties_V440a.DefineSystemMetaProperties(env));
			return result;
		}
	}
}
