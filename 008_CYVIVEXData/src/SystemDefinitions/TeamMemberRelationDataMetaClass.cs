/*
 * Declares the SYSREL_TEAM_MEMBER relation data meta class. It declares no properties of its own,
 * looks up its parent in the environment under RelationData, and maps both runtime types to
 * RelationData.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class TeamMemberRelationDataMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("288205e4-ec2d-4491-afaa-14c97ff31f3c");
		private const string NAME = "SYSREL_TEAM_MEMBER";
		private const string NAMESPACE = "System.Main.UBIKSession";
		private const string DESCRIPTION = "Team to login relation data";

		public TeamMemberRelationDataMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			
			// Passes an empty CYVIVEXClassList of MetaProperty instead of the Guid lists used
			// elsewhere, so this call resolves to a different DefineMetaProperties overload that
			// takes property objects.
			CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(properties);
		}
		#endregion

		#region Overrides

		public override MetaClass Inheritance
		{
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
