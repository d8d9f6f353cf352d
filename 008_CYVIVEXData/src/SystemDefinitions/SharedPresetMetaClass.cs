/*
 * Declares the shared preset meta class. It is a child of the preset root meta class passed to its
 * constructor, is tagged as the SharedPreset system object, and declares one global property taken
 * from the ACM property set. Both runtime type methods map it to SharedPreset.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;
using CYVIVEX.Kernel.ACM;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class SharedPresetMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("daefca1f-b812-4907-bfa5-d390168bdb04");
		private const string NAME = "SHAREDPRESET";
		private const string NAMESPACE = "System.Mobile.Preset";
		private const string DESCRIPTION = "Shared preset objects";

		/// <summary>
		/// Kept only so Inheritance can return it. If the constructor receives null, the class
		/// reports no parent.
		/// </summary>
		private PresetRootMetaClass _parentMetaClass;

		public SharedPresetMetaClass(CYVIVEXEnvironment environment, PresetRootMetaClass parentMc)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			SetSystemObject(SystemObjects.SharedPreset);

			_parentMetaClass = parentMc;

			// The one identifier declared here comes from ACMMetaProperties, which is why
			// CYVIVEX.Kernel.ACM is imported.
			DefineMetaProperties(new List<Guid>
			{ ACMMetaProperties.PROPERTY_UID_GLOBAL
			});
		}
		#endregion

		#region Overrides
		public override MetaClass Inheritance
		{
			get { return _parentMetaClass; }
			set { throw new NotImplementedException(); }
		}
		public override MetaClassTypes ClassType
		{
			get { return MetaClassTypes.SharedPreset; }
			set { }
		}
		public override Type GetRuntimeType()
		{
			return typeof(SharedPreset);
		}
		public override Type GetSystemRuntimeType()
		{
			return typeof(SharedPreset);
		}
		#endregion
	}
}
