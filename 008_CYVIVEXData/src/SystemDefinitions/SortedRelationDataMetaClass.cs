/*
 * Declares the sorted relation data meta class. It looks up its parent in the environment under
 * RelationData, declares one order property and gives that property a value. Both runtime type
 * methods map it to RelationData, as the other relation data meta classes in this document do.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class SortedRelationDataMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("cfdee1d5-d39c-4790-906b-cb5c4e3c9a68");
		private const string NAME = "SORTEDRELATIONDATA";
		private const string NAMESPACE = "System.Relation.Template";
		private const string DESCRIPTION = "Sorted relation data";

		public SortedRelationDataMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			SetSystemObject(SystemObjects.SortedRelationData);

			DefineMetaProperties(new List<Guid>
			{ MainSystemMetaProperties.PROPERTY_UID_ORDER });
			// Passes the order property, the integer class name, 1000 and -1. The call comes after
			// DefineMetaProperties, the same order used by every constructor here that calls both.
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_ORDER, SystemStrings.CLASSNAME_INTEGER, 1000, -1);
		}
		#endregion

		#region Overrides

		public override MetaClass Inheritance
		{
			// Nothing is cached: each read repeats the GetSystemMetaClass lookup for RelationData.
			get { return  Environment.GetSystemMetaClass(SystemObjects.RelationData); }
			set { throw new NotImplementedException();}
		}
		public override MetaClassTypes ClassType
		{
			get	{   return MetaClassTypes.RelationData;}
			set { }
		}

		public override Type GetRuntimeType()
		{
			return typeof(RelationData);
		}
		public override Type GetSystemRuntimeType()
		{
			return typeof(RelationData);
		}
		#endregion
	}
}
