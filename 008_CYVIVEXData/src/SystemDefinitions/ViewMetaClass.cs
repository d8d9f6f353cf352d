/*
 * Defines the system meta class for views. The constructor sets uid, environment and strings,
 * marks it as the VIEW system object and attaches only the view inherit property. It inherits from
 * the system META_CLASS and reports CLASSTYPE_VIEW.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ViewMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("c807ee83-fb13-4866-9f4f-121633349e3f");
		private const string NAME = "VIEW";
        private const string NAMESPACE = "System.View";
        private const string DESCRIPTION = "Views";

        public ViewMetaClass(CYVIVEXEnvironment environment)
        {
            this.InitUidAndEnvironment(ViewMetaClass.UID, environment);
            this.InitStrings(ViewMetaClass.NAME, ViewMetaClass.NAMESPACE, ViewMetaClass.DESCRIPTION);

            this.SetSystemObject(SystemObjects.VIEW);

            // Unlike the view item meta class, which passes an empty MetaProperty list, this
            // passes a Guid list holding one uid.
            this.DefineMetaProperties(new List<Guid>()
            { 
                ACMMetaProperties.PROPERTY_UID_VIEW_INHERIT
            });
        }

        public override MetaClass Inheritance
        {
            get { return this.Environment.GetSystemMetaClass(SystemObjects.META_CLASS); }
            set { throw new NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get { return MetaClassTypes.CLASSTYPE_VIEW; }
            set { }
        }
    }  
}
