/*
 * Defines the built-in metaclass for action objects. The constructor fixes its identity and
 * strings, binds it to a system object, lists the meta properties its instances carry and attaches
 * the action classification. Inheritance and class type are computed on each read rather than
 * stored.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    // ******************************************************************************************

    public class ActionMetaClass : SystemDesignMetaClass
    {
        public static Guid UID = Guid.Parse("bff156fb-3d3d-4109-a6ea-2f3f8d98bd50");
        private const string NAME = "ACTION";
        private const string NAMESPACE = "System.Action";
        private const string DESCRIPTION = "CYVIVEX Action objects";

        // ----------------------------------------------------------------------------------

        public ActionMetaClass(CYVIVEXEnvironment environment) : base()
        {
            // Identity and environment must be set first, since the Inheritance getter looks its
            // parent up through Environment.
            InitUidAndEnvironment(UID, environment);
            InitStrings(NAME, NAMESPACE, DESCRIPTION);
            SetSystemObject(SystemObjects.MC_CLASSES__CODED_ACTION);

            // Meta properties are given by UID. The method name and owner UIDs come from
            // MetaProperties_V460a, which builds them as string properties under the same
            // System.Action namespace.
            DefineMetaProperties(new List<Guid>()
            {
                MainSystemMetaProperties.PROPERTY_UID_RUNONINSTANCE,
                MainSystemMetaProperties.PROPERTY_UID_RUNONMETACLASS,
                MetaClassMetaProperties.PROPERTY_UID_DISPLAYOBJECT,
                MetaProperties_V460a.PROPERTY_UID_METHODNAME,
                MetaProperties_V460a.PROPERTY_UID_METHODOWNER,
                MainSystemMetaProperties.PROPERTY_UID_WORKFLOW_CATEGORY
            });

            // Links the class to ActionClassification through that class's static GUID.
            DefineClassifications(new List<Guid>() { CYVIVEX.Data.SystemDefinitions.ActionClassification.GUID });
        }

        // ----------------------------------------------------------------------------------

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved from the environment on every read, so the parent is always the
                // coded-object system metaclass.
                return this.Environment.GetSystemMetaClass(SystemObjects.MC_CLASSES__CODED_OBJECT);
            }
            // The parent cannot be reassigned; setting it throws NotImplementedException.
            set { throw new System.NotImplementedException(); }
        }

        // ----------------------------------------------------------------------------------

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.GLOBAL_CLASS_ACTION;
            }
            // Writes are ignored, so ClassType always reads GLOBAL_CLASS_ACTION.
            set
            {
                //do nothing
            }
        }

        /// <summary>
        /// Both runtime types are CYVIVEXAction, so instances of this class are created as actions.
        /// </summary>
        public override Type GetRuntimeType()
        {
            return typeof(CYVIVEXAction);
        }

        public override Type GetSystemRuntimeType()
        {
            return typeof(CYVIVEXAction);
        }
    }
}
