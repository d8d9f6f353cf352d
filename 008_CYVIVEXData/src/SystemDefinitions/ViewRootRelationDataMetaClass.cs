/*
 * Defines the system relation meta class for view to root objects relation data. It is built like
 * the root query relation: uid, environment and strings, then an empty meta property list and no
 * system object. It inherits from VIEW_RELATIONDATA and reports CLASSTYPE_SYSTEMRELATION.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ViewRootRelationDataMetaClass : SystemDesignMetaClass
    {
        /// <summary>
        /// Distinct from the root query relation uid; the two classes share namespace, parent and
        /// class type and differ only in uid, name and description.
        /// </summary>
        public static Guid UID = Guid.Parse("02270ea6-1490-41a7-8527-0eff3e067ea5");
        private const string NAME = "SYSREL_VIEWROOT";
        private const string NAMESPACE = "System.Relation.Data";
        private const string DESCRIPTION = "View to root objects relation data";

        public ViewRootRelationDataMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(ViewRootRelationDataMetaClass.UID, environment);
            this.InitStrings(ViewRootRelationDataMetaClass.NAME, ViewRootRelationDataMetaClass.NAMESPACE, ViewRootRelationDataMetaClass.DESCRIPTION);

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
            set { }
        }
    }  
}
