/*
 * Defines the icon metaclass, with one icon meta property and the icon classification, both taken
 * from IconClassification. Its parent is the undeletable-object system metaclass, and its
 * instances are created as the Icon display type.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Display;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class IconMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("b2be7eee-1eef-4072-8c1f-20d6ce214010");
        private const string NAME = "ICON";
        private const string NAMESPACE = "System.Display";
        private const string DESCRIPTION = "Icon";

        // ----------------------------------------------------------------------------------

        public IconMetaClass(CYVIVEXEnvironment environment) : base()
        {
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            // Binds the class to the coded icon view settings system object.
            SetSystemObject(SystemObjects.MC_CLASSES__CODED_ICONVIEWSETTINGS);

            // Each list holds a single entry, and both UIDs are statics of IconClassification.
            DefineMetaProperties(new List<Guid>() { IconClassification.ICON_PROPERTY_UID });
            DefineClassifications(new List<Guid>() { IconClassification.GUID });
        }

        // ----------------------------------------------------------------------------------

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved on each read, so the parent follows whatever the environment registers
                // for undeletable objects.
                return this.Environment.GetSystemMetaClass(SystemObjects.MC_CLASSES__CODED_UNDELETABLEOBJECT);
            }
            set { throw new System.NotImplementedException(); }
        }

        // ----------------------------------------------------------------------------------

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.GLOBAL_CLASS_ICON;
            }
            set
            {
                //do nothing
            }
        }

        /// <summary>
        /// Both runtime types return Icon, so code asking for either one gets the same type.
        /// </summary>
        public override Type GetRuntimeType()
        {
            return typeof(Icon);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(Icon);
        }
    }
}
