/*
 * Defines the system meta class for user groups. The constructor sets uid, environment and
 * strings, marks it as the USERGROUP system object and attaches three session meta properties by
 * uid. It exposes one classification interface, looked up through the environment's data factory
 * by UserGroupClassification.GUID, inherits from the system META_CLASS, reports
 * CLASSTYPE_USERGROUP and maps to UserGroup at runtime.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class UserGroupMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("eff2300f-4582-459f-bb07-7f396d045649");
        private const string NAME = "USERGROUP";
        private const string NAMESPACE = "System.Main.User";
        private const string DESCRIPTION = "User group objects";

        public UserGroupMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(UserGroupMetaClass.UID, environment);
            this.InitStrings(UserGroupMetaClass.NAME, UserGroupMetaClass.NAMESPACE, UserGroupMetaClass.DESCRIPTION);

            SetSystemObject(SystemObjects.USERGROUP);

            DefineMetaProperties(new List<Guid>()
            { 
                SessionMetaProperties.PROPERTY_UID_ADMINRIGHTS_INT, 
                SessionMetaProperties.PROPERTY_UID_LK_SUPERGROUP,
                SessionMetaProperties.PROPERTY_UID_RESTRICTION
            });
        }

        /// <summary>
        /// Builds a new list on every read, so entries added to a returned list are not kept here;
        /// the single entry is whatever the data factory returns for the classification GUID.
        /// </summary>
        public override CYVIVEXClassList<MetaClass> ClassificationInterfaces
        {
            get
            {
                CYVIVEXClassList<MetaClass> list = new CYVIVEXClassList<MetaClass>();
                list.Add(this.Environment.CYVIVEXDataFactory().MetaClass(UserGroupClassification.GUID));

                return list;
            }
        }

        public override MetaClass Inheritance
        {
            get { return this.Environment.GetSystemMetaClass(SystemObjects.META_CLASS); }
            set { throw new NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get { return MetaClassTypes.CLASSTYPE_USERGROUP; }
            // Empty setter: assignments are accepted but ignored, so the class type stays fixed.
            set { }
        }

        
        public override Type GetRuntimeType()
        {
            return typeof(UserGroup);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(UserGroup);
        }
    }  
}
