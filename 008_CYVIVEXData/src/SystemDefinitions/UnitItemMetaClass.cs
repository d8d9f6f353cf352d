/*
 * Declares the unit item meta class. It is tagged with SystemObjects.UnitItem and declares SI
 * offset, symbol, SI factor and SI base properties, giving values to two of them. Its parent is
 * whatever the environment returns for SystemObjects.Class. Both runtime type methods map it to
 * UnitItem.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class
	UnitItemMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("565e7bc3-357e-4a36-96ec-10b0de62d88e");
		private const string NAME = "UNITITEM";
		private const string NAMESPACE = "System.Unit";
		private const string DESCRIPTION = "Unit items";

		public UnitItemMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			SetSystemObject(SystemObjects.UnitItem);

			DefineMetaProperties(new List<Guid>
			{MainSystemMetaProperties.PROPERTY_UID_SIOFFSET,
				MainSystemMetaProperties.PROPERTY_UID_SYMBOL,
				MainSystemMetaProperties.PROPERTY_UID_SIFACTOR,
				MainSystemMetaProperties.PROPERTY_UID_SIBASE});
			// SI factor and SI base each get the integer class name, 10 and -1. SI offset and
			// symbol, although declared above, get no call.
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_SIFACTOR, SystemStrings.CLASSNAME_INTEGER, 10, -1);
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_SIBASE, SystemStrings.CLASSNAME_INTEGER, 10, -1);
			
		}
		#endregion

		#region Overrides

		public override MetaClass Inheritance
		{
			// Looked up on each read; this is the same SystemObjects.Class key that tenant and UI
			// action configuration use.
			get { return Environment.GetSystemMetaClass(SystemObjects.Class); }
			set { throw new NotImplementedException();}
		}
		public override MetaClassTypes ClassType
		{
			// This matches the SystemObjects.UnitItem tag set in the constructor, and
			// GetRuntimeType and GetSystemRuntimeType below both return UnitItem.
			get	{   return MetaClassTypes.UnitItem;}
			set { }
		}
		public override Type GetRuntimeType()
		{
			return typeof(UnitItem);
		}
		public override Type GetSystemRuntimeType()
		{
			return typeof(UnitItem);
		}
		#endregion
	}
}
