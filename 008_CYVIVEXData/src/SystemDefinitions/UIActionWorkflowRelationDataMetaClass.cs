/*
 * Declares the relation data meta class that links a UI action to a workflow. It adds admin
 * rights, name rule reference and enabled properties, looks up its parent in the environment under
 * RelationData, and maps both runtime types to RelationData.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class UIActionWorkflowRelationDataMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("f8b9f465-88b3-41cc-b89b-3473780e1360");
		private const string NAME = "SYSREL_UIACTION_WORKFLOW";
		private const string NAMESPACE = "System.Relation.Data";
		private const string DESCRIPTION = "UIAction to workflow relation data";

		public UIActionWorkflowRelationDataMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			
			// The list has a trailing comma after the last identifier, which C# collection
			// initializers accept, so it still holds three entries.
			DefineMetaProperties(new List<Guid>
			{ MainSystemMetaProperties.PROPERTY_UID_ADMINRIGHTS,
				MainSystemMetaProperties.PROPERTY_UID_NAME_RULE_REF_NAME_CONFIG,
				MainSystemMetaProperties.PROPERTY_UID_ENABLED,
			});
		}
		#endregion

		#region Overrides

		public override MetaClass Inheritance
		{
			// Each read calls GetSystemMetaClass again; nothing is kept in a field.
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
