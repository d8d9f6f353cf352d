/*
 * Defines the system relation meta class for user group to login relation data. Its constructor
 * sets uid, environment and strings and then defines an empty meta property list. Its parent is
 * the environment's RELATIONDATA system meta class, its class type is CLASSTYPE_SYSTEMRELATION,
 * and instances map to RelationData at runtime.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class UserGroupLoginRelationDataMetaClass : SystemDesignMetaClass
    {
		/// <summary>
		/// Unlike the namespace and description, the name is public, so code outside this class can
		/// refer to it.
		/// </summary>
		public const string NAME = "SYSREL_GROUP_LOGIN";
        private const string NAMESPACE = "System.Relation.Data";
        private const string DESCRIPTION = "Usergroup to login relation data";

        public static Guid UID = Guid.Parse("b40ae5b0-037b-4ccb-8983-cefe0696724e");

        public UserGroupLoginRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(UserGroupLoginRelationDataMetaClass.UID, environment);
			this.InitStrings(UserGroupLoginRelationDataMetaClass.NAME, UserGroupLoginRelationDataMetaClass.NAMESPACE, UserGroupLoginRelationDataMetaClass.DESCRIPTION);

			CYVIVEXClassList<MetaProperty> list = new CYVIVEXClassList<MetaProperty>();

			this.DefineMetaProperties(list);
        }

        public override MetaClass Inheritance
        {
            get { return this.Environment.GetSystemMetaClass(SystemObjects.RELATIONDATA); }
            set { throw new NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get { return MetaClassTypes.CLASSTYPE_SYSTEMRELATION; }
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
    }  
}
