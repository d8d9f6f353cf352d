using System;
using CYVIVEX.Data.Initialize;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions
{
	internal class SystemDefinitions_V470a : SystemDefinitions_V460a
	{
		private static readonly Version VERSION = new Version(4, 7, 0, 3);

		public override Version Version
		{
			get { return VERSION; }
		}

		protected DispatchingMetaClass DispatchingMetaClass { get; set; }
		protected OCRScanQueryMetaClass OCRScanQueryMetaClass { get; set; }
		protected CustomOCRScanQueryMetaClass CustomOCRScanQueryMetaClass { get; set; }

		protected override void AddDefaultSystemStrings(CYVIVEXEnvironment environment)
		{
			base.AddDefaultSystemStrings(environment);
			environment.AddSystemString(SystemStrings.VALUE_TYPE, "VALUE_TYPE");
		}

		protected override MetaProxyPropertyMetaClass CreateMetaProxyPropertyMetaClass(CYVIVEXEnvironment env)
		{
			return new MetaProxyPropertyMetaClassV470(env);
		}

		protected override CustomMetaPropertyMetaClass CreateCustomMetaPropertyMetaClass(CYVIVEXEnvironment env)
		{
			return new CustomMetaPropertyMetaClassV470(env);
		}

		protected override void SetMetaClassMembers(CYVIVEXEnvironment env)
		{
			// OCRScanQueryMetaClass is created before CustomOCRScanQueryMetaClass because the
			// custom class is built from it.
			base.SetMetaClassMembers(env);
			DispatchingMetaClass = new DispatchingMetaClass(env);
			OCRScanQueryMetaClass = new OCRScanQueryMetaClass(env);
			CustomOCRScanQueryMetaClass = new CustomOCRScanQueryMetaClass(env, OCRScanQueryMetaClass);
		}

		protected override CYVIVEXClassList<MetaClass> GetMetaClassList()
		{
			// The three new meta classes go at the end of the inherited list, in this order.
			var result = base.GetMetaClassList();
			result.Add(DispatchingMetaClass);
			result.Add(OCRScanQueryMetaClass);
			result.Add(CustomOCRScanQueryMetaClass);

			return result;
		}

		public override CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment env)
		{
			var result = base.DefineSystemMetaProperties(env) ?? new CYVIVEXClassList<MetaProperty>();
			result.AddRange(MetaProperties_V470a.DefineSystemMetaProperties(env));
			return result;
		}

		public override CYVIVEXClassList<MetaClass> DefineSystemClassifications(CYVIVEXEnvironment environment)
		{
			var result = base.DefineSystemClassifications(environment);
			result.Add(new MinNormMaxValueClassification(environment));
			result.Add(new MinMaxValueClassification(environment));
			result.Add(new OCRQueryClassification(environment));
			result.Add(new OfflineSyncLevelClassification(environment));
			return result;
		}

		public override CYVIVEXClassList<SelectiveList> DefineSystemSelectiveLists(CYVIVEXEnvironment environment)
		{
			// The base method is not called, so the result comes only from
			// SelectiveListInitializer_V470. Inherited selective lists appear only if that
			// initializer includes them.
			return new SelectiveListInitializer_V470(environment).SystemSelectiveLists;
		}

		protected override void DefineQueries(CYVIVEXEnvironment environment)
		{
			base.DefineQueries(environment);
			// Inherited queries are defined first. When CreateOCRScanQuery returns null, the
			// null-conditional call skips Save.
			CreateOCRScanQuery(environment)?.Save();
		}

		protected virtual Query CreateOCRScanQuery(CYVIVEXEnvironment environment)
		{
			// Returns null when CustomRFIDTagScanQueryMetaClass is unset. Otherwise the query
			// under QRY_OCR_SCAN_QUERY_GUID gets a name, the "Templates" namespace and the
			// relational object filter class, the same pattern the ID marker scan query uses.
			if (CustomRFIDTagScanQueryMetaClass != null)
			{
				var result = CustomOCRScanQueryMetaClass.GetOrCreateInstance(QRY_OCR_SCAN_QUERY_GUID) as Query;
				result.Name = "QRY_OCRSCANQUERY";
				result.Namespace = "Templates";
				result.FilterClass = environment.GetSystemMetaClass(SystemObjects.RelationalObjectMetaClass);
				return result;
			}
			return null;
		}

		public static readonly Guid QRY_OCR_SCAN_QUERY_GUID = Guid.Parse("CEBDEBE8-210D-471A-9D1D-9917D1C6017D");
	}
}
