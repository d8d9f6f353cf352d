using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions {
	using V430a;

	internal class SystemDefinitions_V430a : SystemDefinitions_V400 {
		public static readonly Version VERSION = new Version(4, 3, 0, 3);

		public override Version Version {
			get { return VERSION; }
		}

		protected override CustomEditableFileDocumentMetaClass CreateCustomEditableFileDocumentMetaClass(CYVIVEXEnvironment env) {
			return new CustomEditableFileDocumentMetaClass_V430a(env, this.FileDocumentMetaClass);
		}

		protected override CYVIVEXClassList<MetaProperty> CreateDocumentMetaProperties(CYVIVEXEnvironment env) {
			return DocumentMetaProperties_V430a.DefineSystemMetaProperties(env);
		}

		protected override Query CreateIDMarkerScanQuery(CYVIVEXEnvironment environment)
		{
			// If an instance is already stored under this GUID through the RFID tag scan query
			// class, it is cloned into the ID marker class. Only when there is none is an ID
			// marker query fetched or created directly.
			var result = CustomRFIDTagScanQueryMetaClass.GetOrCreateInstance(QRY_IDMARKERSCANQUERY_GUID) as Query;
			if (result != null)
			{
				result = CustomIDMarkerScanQueryMetaClass.CloneSpecializedInstance(result) as Query;
			}
			else
			{
				result = CustomIDMarkerScanQueryMetaClass.GetOrCreateInstance(QRY_IDMARKERSCANQUERY_GUID) as Query;
			}
			result.Name = "QRY_IDMARKERSCANQUERY";
			result.Namespace = "Templates";
			result.FilterClass = environment.GetSystemMetaClass(SystemObjects.RelationalObjectMetaClass);
			return result;
		}
	}
}
