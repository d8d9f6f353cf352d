/*
 * Defines the APPLICATION system meta class under System.ACM. It is registered under
 * SystemObjects.Application, inherits from the ACMContent system class and is typed as
 * Application.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ApplicationMetaClass : SystemDesignMetaClass
    {


        #region Constants

        private const string NAME = "APPLICATION";
        private const string NAMESPACE = "System.ACM";
        private const string DESCRIPTION = "Application objects";

        #endregion

        public ApplicationMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            SetSystemObject(SystemObjects.Application);
            #region MetaClassProperties

            // GetMetaProperties is virtual and called from this constructor, so an override in a
            // derived class runs before that class's constructor body and must not rely on
            // anything that body sets.
            DefineMetaProperties(GetMetaProperties());


            #endregion
        }

        /// <summary>
        /// By default the only own meta property is the display object, and a new list is built on
        /// each call.
        /// </summary>
        protected virtual List<Guid> GetMetaProperties()
        {
            return new List<Guid>() { MetaClassMetaProperties.PROPERTY_UID_DISPLAYOBJECT };
        }

        #region ICyvivexObject Members

        public override MetaClass Inheritance
        {
            get
            {
                // Looked up from Environment on each read. The setter throws, so the parent cannot
                // be replaced.
                return Environment.GetSystemMetaClass(SystemObjects.ACMContent);
            }
            set
            {
                throw new NotImplementedException();
            }
        }



        /// <summary>
        /// Fix the property Type of the object described
        /// </summary>
        public override MetaClassTypes ClassType
        {
            get
            {
                // The kernel makes ApplicationContext objects for the Application class type only.
                return MetaClassTypes.Application;
            }
            set
            {
            }
        }

        static public Guid UID = Guid.Parse("8C847016-DAD2-4F44-965F-422CFB8CAD8D");

        #endregion
    }
}
