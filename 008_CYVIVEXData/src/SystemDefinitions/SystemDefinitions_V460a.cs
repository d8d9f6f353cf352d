using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	internal class SystemDefinitions_V460a : V450.SystemDefinitions_V450a
	{
		private static readonly Version VERSION = new Version(4, 6, 0, 2);
		public static readonly Guid SYSREL_MC2ACTION_GUID = Guid.Parse("89e42f4e-d51a-439e-b5ff-0e63a313e180");

		public override Version Version
		{
			get { return VERSION; }
		}

		protected override void AddDefaultSystemObjectAssignments(CYVIVEXEnvironment environment)
		{
			base.AddDefaultSystemObjectAssignments(environment);
			// Only a GUID and a class UID are paired with the key here. The relationship object
			// itself is registered later, in DefineSystemRelationship_MetaClass2Action.
			environment.AddSystemObject(SystemObjects.RelationMetaClassMC2RU_LeftRightToMETAACTION, SYSREL_MC2ACTION_GUID, RelationMetaClass.UID);
		}

		public override CYVIVEXClassList<MetaClass> DefineSystemClassifications(CYVIVEXEnvironment environment)
		{
			var result = base.DefineSystemClassifications(environment);
			result.Add(new ActionClassification(environment));
			return result;
		}

		protected ActionMetaClass ActionMetaClass { get; set; }
		protected MetaClassActionRelationDataMetaClass MetaClassActionRelationDataMetaClass { get; set; }

		protected override void SetMetaClassMembers(CYVIVEXEnvironment env)
		{
			base.SetMetaClassMembers(env);
			ActionMetaClass = new ActionMetaClass(env);
			MetaClassActionRelationDataMetaClass = new MetaClassActionRelationDataMetaClass(env);
		}

		protected override CYVIVEXClassList<MetaClass> GetMetaClassList()
		{
			// Appends to the list returned by the base method instead of copying it, unlike
			// SystemDefinitions_V440a.
			var result = base.GetMetaClassList();
			result.Add(ActionMetaClass);
			result.Add(MetaClassActionRelationDataMetaClass);

			return result;
		}

		public override CYVIVEXClassList<MetaProperty> DefineSystemMetaProperties(CYVIVEXEnvironment env)
		{
			var result = base.DefineSystemMetaProperties(env) ?? new CYVIVEXClassList<MetaProperty>();
			result.AddRange(MetaProperties_V460a.DefineSystemMetaProperties(env));
			return result;
		}

		protected override void AddDefaultSystemStrings(CYVIVEXEnvironment environment)
		{
			base.AddDefaultSystemStrings(environment);
			environment.AddSystemString(SystemStrings.METHODNAME, "METHODNAME");
			environment.AddSystemString(SystemStrings.METHODOWNER, "METHODOWNER");
		}

		protected override void DefineSystemRelations(CYVIVEXEnvironment env)
		{
			base.DefineSystemRelations(env);
			DefineSystemRelationship_MetaClass2Action(env, MetaClassActionRelationDataMetaClass);
		}

		protected void DefineSystemRelationship_MetaClass2Action(CYVIVEXEnvironment environment, MetaClass relationDataMetaClass)
		{
			// The left side takes meta classes, the right side takes actions, and the passed
			// relation data meta class is set as the link's data. The object is saved only after
			// it is registered as a system object.
			var rel_mc2m = environment.GetSystemMetaClass(SystemObjects.RelationMetaClass).GetOrCreateInstance(SYSREL_MC2ACTION_GUID) as Relationship;
			rel_mc2m.Name = "SYSREL_METACLASS_ACTION";
			rel_mc2m.Description = "MetaClass <-> Action";
			rel_mc2m[SystemStrings.LeftTargetType].SetValue(environment.GetSystemMetaClass(SystemObjects.MetaClassMetaClass));
			rel_mc2m[SystemStrings.RightTargetType].SetValue(environment.GetSystemMetaClass(SystemObjects.ActionMetaClass));
			rel_mc2m[SystemStrings.Data].SetValue(relationDataMetaClass);
			environment.AddSystemObject(SystemObjects.RelationMetaClassMC2RU_LeftRightToMETAACTION, rel_mc2m);
			rel_mc2m.Save();
		}

	}
}
