/*
 * Defines the system relation meta class for view to root query relation data. Its constructor
 * sets uid, environment and strings and defines an empty meta property list; it sets no system
 * object. Its parent is the VIEW_RELATIONDATA system meta class, fetched from the environment on
 * each read, and its class type is CLASSTYPE_SYSTEMRELATION.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ViewRootQueryRelationDataMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("9d2ae24f-5ffd-4849-9018-ea3966bd50bc");
        private const string NAME = "SYSREL_VIEWROOTQUERY";
        private const string NAMESPACE = "System.Relation.Data";
        private const string DESCRIPTION = "View to root query relation data";

        public ViewRootQueryRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(ViewRootQueryRelationDataMetaClass.UID, environment);
            this.InitStrings(ViewRootQueryRelationDataMetaClass.NAME, ViewRootQueryRelationDataMetaClass.NAMESPACE, ViewRootQueryRelationDataMetaClass.DESCRIPTION);

			CYVIVEXClassList<MetaProperty> list = new CYVIVEXClassList<MetaProperty>();

			DefineMetaProperties(list);
        }

        public override MetaClass Inheritance
        {
            get { return this.Environment.GetSystemMetaClass(SystemObjects.VIEW_RELATIONDATA); }
            set { throw new NotImplementedException(); }
        }


        public override MetaClassTypes ClassType
        {
            get { return MetaClassTypes.CLASSTYPE_SYSTEMRELATION; }
            // Writes are ignored, so the relation type cannot be changed through this property.
            set { }
        }
    }  
}
