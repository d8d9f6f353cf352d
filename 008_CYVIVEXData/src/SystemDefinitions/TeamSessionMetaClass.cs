/*
 * Declares the team session meta class, which declares no properties of its own. Its parent is
 * whatever the environment returns for SystemObjects.UbikTeamSession, and both runtime type
 * methods map it to CYVIVEXTeamSession.
 */
using System;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class TeamSessionMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("1e4bae1b-8a83-46c2-91f8-83d183fd4ab6");
		private const string NAME = "TEAMSESSION";
		private const string NAMESPACE = "System.Main.UBIKSession";
		private const string DESCRIPTION = "Team session objects";

		public TeamSessionMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			
			// The list is created empty and passed as is, so this constructor declares no
			// properties.
			CYVIVEXClassList<MetaProperty> properties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(properties);
		}
		#endregion

		#region Overrides

		public override MetaClass Inheritance
		{
			// Nothing is stored: each read calls GetSystemMetaClass again for UbikTeamSession.
			get { return Environment.GetSystemMetaClass(SystemObjects.UbikTeamSession); }
			set { throw new NotImplementedException();}
		}
		public override MetaClassTypes ClassType
		{
			get	{   return MetaClassTypes.BaseMetaClass;}
			set { }
		}
		public override Type GetRuntimeType()
		{
			return typeof(CYVIVEXTeamSession);
		}
		public override Type GetSystemRuntimeType()
		{
			return typeof(CYVIVEXTeamSession);
		}
		#endregion
	}
}
