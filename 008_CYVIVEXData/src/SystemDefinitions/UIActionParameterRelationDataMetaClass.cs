/*
 * Declares the relation data meta class that links a UI action to a parameter. It adds parameter
 * key and evaluation type properties, looks up its parent in the environment under RelationData,
 * and maps both runtime types to RelationData.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class UIActionParameterRelationDataMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("67d6943c-c905-4cbe-a27a-5f1a82fbcb49");
		private const string NAME = "SYSREL_UIACTION_PARAMETER";
		private const string NAMESPACE = "System.Relation.Data";
		private const string DESCRIPTION = "UIAction to parameter relation data";

		public UIActionParameterRelationDataMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			
			// Unlike the empty relation data classes here, this one declares two properties and is
			// not tagged as a system object.
			DefineMetaProperties(new List<Guid>
			{ MainSystemMetaProperties.PROPERTY_UID_PARAMETER_KEY,
				MainSystemMetaProperties.PROPERTY_UID_EVALUATION_TYPE
			});
		}
		#endregion

		#region Overrides

		public override MetaClass Inheritance
		{
			// Looked up on each read, with the same RelationData key that the sorted, team member,
			// tenant consumer and workflow relation classes use.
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
