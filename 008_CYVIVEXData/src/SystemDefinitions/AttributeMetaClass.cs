/*
 * Defines the ATTRIBUTE system meta class for content attributes. It has no parent class, is typed
 * as Attribute, Persantent and Storable, and maps to ContentAttribute at run time. All its meta
 * properties are listed in the constructor as main system property UIDs.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
namespace CYVIVEX.Data.SystemDefinitions
{
    public class AttributeMetaClass : SystemDesignMetaClass
    {
        #region Constants

        private const string NAME = "ATTRIBUTE";
        private const string NAMESPACE = "System.Main.Attribute";
        private const string DESCRIPTION = "Attributes";

        #endregion
        public AttributeMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            SetSystemObject(SystemObjects.Attribute);
            // Thirteen property UIDs. The last seven, CTS through TENANT, are the same seven that
            // BaseClassMetaClass defines, so that shared set appears in both classes.
            DefineMetaProperties(new List<Guid>() { MainSystemMetaProperties.PROPERTY_UID_VALIDATIONUSER,
                                                    MainSystemMetaProperties.PROPERTY_UID_VTS,
                                                    MainSystemMetaProperties.PROPERTY_UID_KEY,
                                                    MainSystemMetaProperties.PROPERTY_UID_OWNER,
                                                    MainSystemMetaProperties.PROPERTY_UID_LK_METAPROPERTY,
                                                    MainSystemMetaProperties.PROPERTY_UID_NAME,     
                                                    MainSystemMetaProperties.PROPERTY_UID_CTS,
                                                    MainSystemMetaProperties.PROPERTY_UID_UTS,
                                                    MainSystemMetaProperties.PROPERTY_UID_VERSION,
                                                    MainSystemMetaProperties.PROPERTY_UID_DELSTATUS,
                                                    MainSystemMetaProperties.PROPERTY_UID_CREATESESSION,
                                                    MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION,
                                                    MainSystemMetaProperties.PROPERTY_UID_TENANT});


        }

        #region base definitions


        public override MetaClass Inheritance
        {
            get
            {
                // Returns null, so ATTRIBUTE sits at the top of its own hierarchy rather than
                // under another class. Code walking Inheritance upward must stop on null here.
                return null;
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
                // Three flags combined bitwise. The empty setter below leaves them fixed whatever
                // is assigned.
                return MetaClassTypes.Attribute | MetaClassTypes.Persantent | MetaClassTypes.Storable;
            }
            set
            {
            }
        }

        #endregion


        public static Guid UID = Guid.Parse("0c4610d2-cad1-4c5a-9231-6b9b0d1e24aa");

        /// <summary>
        /// Both runtime-type overrides return ContentAttribute, so the runtime type and the system
        /// runtime type are one CLR type.
        /// </summary>
        public override Type GetRuntimeType()
        {

            return typeof(ContentAttribute);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(ContentAttribute);
        }

    }

}
