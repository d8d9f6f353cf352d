/*
 * Declares the tenant-to-consumer relation data meta class. It declares no properties, looks up
 * its parent in the environment under RelationData, and maps both runtime types to RelationData.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class TenantConsumerRelationDataMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("9239aa3b-bed3-47ec-91c7-6295ce53c379");
		private const string NAME = "SYSREL_TENANT_CONSUMER";
		private const string NAMESPACE = "System.Relation.Data.UBIKSession";
		private const string DESCRIPTION = "Tenant to consumer relation data";

		public TenantConsumerRelationDataMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			
			// An empty property list goes to the MetaProperty overload, so this constructor
			// declares nothing. Its namespace string is the only one among the relation data
			// classes here that ends in UBIKSession.
			CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(properties);
		}
		#endregion

		#region Overrides

		public override MetaClass Inheritance
		{
			// Every relation data meta class in this document makes this same lookup, so they all
			// report one shared RelationData parent.
			get { return Environment.GetSystemMetaClass(SystemObjects.RelationData); }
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
