/*
 * Declares the UI customizing meta class. It is a child of the file document meta class passed in,
 * declares a customizing version property and an OS type property, and assigns the
 * UICustomizingClassification. It sets no system object tag, reports the base meta class type, and
 * does not override the runtime type methods.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class UICustomizingMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("C965ACE8-D386-4A92-8C16-2416EF7101DA");
		private const string NAME = "UI_CUSTOMIZING";
		private const string NAMESPACE = "System.Document.Cust";
		private const string DESCRIPTION = "UI Customizing Object";

		/// <summary>
		/// Returned unchanged by Inheritance, so the parent is fixed when the object is
		/// constructed.
		/// </summary>
		private FileDocumentMetaClass _parent;

		public UICustomizingMetaClass(CYVIVEXEnvironment environment, FileDocumentMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			_parent = parent;

			// The OS type identifier is taken from SessionMetaProperties, not
			// DocumentMetaProperties, so this class shares it with that session property set.
			DefineMetaProperties(new List<Guid>
			{ DocumentMetaProperties.PROPERTY_UID_CUSTOMIZING_VERSION,
			  SessionMetaProperties.PROPERTY_UID_OSTYPE
			});
			// The classification identifier comes from UICustomizingClassification.GUID, which is
			// why CYVIVEX.Kernel.Classification is imported.
			DefineClassifications(new List<Guid>() { UICustomizingClassification.GUID });

		}
		#endregion

		#region Overrides
		public override MetaClassTypes ClassType
		{
			get { return MetaClassTypes.BaseMetaClass; }
			set {  }
		}

		public override MetaClass Inheritance
		{
			get { return _parent; }
			set { throw new NotImplementedException(); }
		}

		#endregion

	}
}
