/*
 * Describes the ACM abstract scope as a system meta class. The constructor sets its fixed UID, its
 * name strings and its ScopeBaseClass system-object key, and defines an empty own property list.
 * The overrides fix its parent to the Content system class, its class type to System and both
 * runtime types to AbstractScope.
 */
using System;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class AbstractScopeMetaClass : SystemDesignMetaClass
    {


        #region Constants

        private const string NAME = "ABSTRACT_SCOPE";
        private const string NAMESPACE = "System.ACM.Scopes";
        private const string DESCRIPTION = "Abstract scope";

        #endregion

        public AbstractScopeMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            // InitUidAndEnvironment reads the static UID field below. C# runs static field
            // initializers before that field is first read, so the value is already set here.
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            SetSystemObject(SystemObjects.ScopeBaseClass);
            #region MetaClassProperties

            CYVIVEXClassList<MetaProperty> clsList = new CYVIVEXClassList<MetaProperty>();


            #endregion

            // The list passed is empty, so this class defines no own meta properties.
            DefineMetaProperties(clsList);
        }

        #region ICyvivexObject Members

        public override MetaClass Inheritance
        {
            get
            {
                // The parent is looked up from Environment on every read rather than stored, so it
                // is whatever Content class Environment holds at that time. The setter throws, so
                // the parent cannot be replaced.
                return Environment.GetSystemMetaClass(SystemObjects.Content);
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
                // The kernel names AbstractScope (for this class's derivates too) only for a System
                // class of this UID; combined with Abstract the value is no class type at all.
                return MetaClassTypes.System;
            }
            set
            {
            }
        }

        static public Guid UID = Guid.Parse("0076f434-08c5-4e77-b36f-42ea2fb3ab22");

        #endregion

        #region ISystemAccess Members

        /// <summary>
        /// Both runtime-type overrides return AbstractScope, so the runtime type and the system
        /// runtime type are the same for this class.
        /// </summary>
        public override Type GetRuntimeType()
        {
            return typeof(AbstractScope);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(AbstractScope);
        }

        #endregion
    }
}
