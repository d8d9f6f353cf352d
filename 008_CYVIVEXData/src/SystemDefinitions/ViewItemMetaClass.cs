/*
 * Defines the standard meta class for view items. The constructor sets uid, environment and
 * strings, marks it as the VIEWITEM system object and defines an empty meta property list. Its
 * parent is the system META_CLASS and it reports CLASSTYPE_STANDARD.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ViewItemMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("1ae8aa63-b3d1-48ef-9607-f328689e9e3b");
        private const string NAME = "VIEWITEMS";
        private const string NAMESPACE = "System.View.Main";
        private const string DESCRIPTION = "View items";

        public ViewItemMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(ViewItemMetaClass.UID, environment);
            this.InitStrings(ViewItemMetaClass.NAME, ViewItemMetaClass.NAMESPACE, ViewItemMetaClass.DESCRIPTION);

            SetSystemObject(SystemObjects.VIEWITEM);

			// Nothing is added, so the class is defined with no meta properties of its own.
			CYVIVEXClassList<MetaProperty> mps = new CYVIVEXClassList<MetaProperty>();

			this.DefineMetaProperties(mps);
        }

        public override MetaClass Inheritance
        {
            get { return this.Environment.GetSystemMetaClass(SystemObjects.META_CLASS); }
            set { throw new NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get { return MetaClassTypes.CLASSTYPE_STANDARD; }
            set { }
        }
    }  
}
