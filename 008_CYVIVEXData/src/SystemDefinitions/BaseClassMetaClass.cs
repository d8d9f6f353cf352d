/*
 * Defines the BASECLASS system meta class in the System namespace, with seven main system meta
 * properties and ContentClass as its runtime type. After defining the properties, the constructor
 * sets a numeric relation value on six of them. ClassType marks the class as BaseClass and
 * Persantent. It does not override Inheritance, so its parent comes from the inherited
 * implementation.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
namespace CYVIVEX.Data.SystemDefinitions
{
    public class BaseClassMetaClass : SystemDesignMetaClass
    {
        #region Constants

        private const string NAME = "BASECLASS";
        private const string NAMESPACE = "System";
        private const string DESCRIPTION = "Content (or misc) objects";

        #endregion
        public BaseClassMetaClass(CYVIVEXEnvironment environment)
            : base()
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            SetSystemObject(SystemObjects.BaseClass);
            DefineMetaProperties(new List<Guid>() {  MainSystemMetaProperties.PROPERTY_UID_CTS,
                                                    MainSystemMetaProperties.PROPERTY_UID_UTS,
                                                    MainSystemMetaProperties.PROPERTY_UID_VERSION,
                                                    MainSystemMetaProperties.PROPERTY_UID_DELSTATUS,
                                                    MainSystemMetaProperties.PROPERTY_UID_CREATESESSION,
                                                    MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION,
                                                    MainSystemMetaProperties.PROPERTY_UID_TENANT});

            // These calls come after DefineMetaProperties, so each one targets a property already
            // in the list above. They give six of the seven properties the values 1000 to 1005
            // under SystemStrings.DisplayObject_OperatingSystem, rising in call order from
            // CREATESESSION to DELSTATUS. PROPERTY_UID_TENANT gets no value.
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_CREATESESSION, SystemStrings.DisplayObject_OperatingSystem, 1000);
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION, SystemStrings.DisplayObject_OperatingSystem, 1001);
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_CTS, SystemStrings.DisplayObject_OperatingSystem, 1002);
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_UTS, SystemStrings.DisplayObject_OperatingSystem, 1003);
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_VERSION, SystemStrings.DisplayObject_OperatingSystem, 1004);
            this.SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_DELSTATUS, SystemStrings.DisplayObject_OperatingSystem, 1005);


        }

        #region base definitions

        /// <summary>
        /// Fix the property Type of the object described
        /// </summary>
        public override MetaClassTypes ClassType
        {
            get
            {
                // Fixed flags. The empty setter ignores assignments.
                return MetaClassTypes.BaseClass | MetaClassTypes.Persantent;
            }
            set
            {
            }
        }

        #endregion


        public static Guid UID = Guid.Parse("11ffa6b5-0ada-41f5-bcd8-89fff9247d4d");

        /// <summary>
        /// Both runtime-type overrides return ContentClass.
        /// </summary>
        public override Type GetRuntimeType()
        {

            return typeof(ContentClass);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(ContentClass);
        }

    }

}
