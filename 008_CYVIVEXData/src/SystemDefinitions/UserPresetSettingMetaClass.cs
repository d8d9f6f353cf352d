/*
 * Defines the meta class for user preset settings, whose parent is the PresetSettingRootMetaClass
 * passed to the constructor rather than a class looked up in the environment. The constructor
 * marks it as the PRESETTING system object and attaches the preset user group reference property;
 * the class type is CLASSTYPE_REFMETACLASSINSTANCE.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class UserPresetSettingMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("d9487143-44ee-4902-b084-297f81b1d759");
        private const string NAME = "USERPRESET_SETTING";
        private const string NAMESPACE = "System.Mobile.Preset";
        private const string DESCRIPTION = "User group preset setting objects";

        /// <summary>
        /// Used only as the value Inheritance returns; whatever the constructor receives, null
        /// included, is stored unchanged and read back as the parent.
        /// </summary>
        private PresetSettingRootMetaClass _parentMetaClass;

        public UserPresetSettingMetaClass(CYVIVEXEnvironment environment, PresetSettingRootMetaClass mc)
        {
            this.InitUidAndEnvironment(UserPresetSettingMetaClass.UID, environment);
            this.InitStrings(UserPresetSettingMetaClass.NAME, UserPresetSettingMetaClass.NAMESPACE, UserPresetSettingMetaClass.DESCRIPTION);

            SetSystemObject(SystemObjects.PRESETTING);

            _parentMetaClass = mc;

            DefineMetaProperties(new List<Guid>()
            { 
                ACMMetaProperties.PROPERTY_UID_REF_PRESET_USERGROUP
            });
        }
        
        public override MetaClass Inheritance
        {
            get { return _parentMetaClass; }
            set { throw new NotImplementedException(); }
        }

        public override MetaClassTypes ClassType
        {
            get { return MetaClassTypes.CLASSTYPE_REFMETACLASSINSTANCE; }
            set { }
        }
    }  
}
