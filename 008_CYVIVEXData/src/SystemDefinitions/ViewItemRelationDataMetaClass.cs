/*
 * Defines the system relation meta class for view to view item relation data. It has an empty meta
 * property list, sets no system object in the constructor, and reports CLASSTYPE_SYSTEMRELATION.
 * Its parent is the environment's VIEW_RELATIONDATA meta class, which it shares with the two view
 * root relation meta classes.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ViewItemRelationDataMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("18cafe48-0e9f-4efc-b8e1-4cec0d014068");
        private const string NAME = "SYSREL_VIEW";
        private const string NAMESPACE = "System.Relation.Data";
        private const string DESCRIPTION = "View to view item relation data";

        public ViewItemRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(ViewItemRelationDataMetaClass.UID, environment);
            this.InitStrings(ViewItemRelationDataMetaClass.NAME, ViewItemRelationDataMetaClass.NAMESPACE, ViewItemRelationDataMetaClass.DESCRIPTION);

			CYVIVEXClassList<MetaProperty> list = new CYVIVEXClassList<MetaProperty>();

			DefineMetaProperties(list);
        }

        public override MetaClass Inheritance
        {
            get { return this.Environment.GetSystemMetaClass(SystemObjects.VIEW_RELATIONDATA); }
            // Replacing the parent is not supported; assignment throws NotImplementedException.
            set { throw new NotImplementedException(); }
        }


        public override MetaClassTypes ClassType
        {
            get { return MetaClassTypes.CLASSTYPE_SYSTEMRELATION; }
            set { }
        }
    }  
}
