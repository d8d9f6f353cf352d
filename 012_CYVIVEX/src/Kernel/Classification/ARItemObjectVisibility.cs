/*
 * Defines a system classification for controlling an AR item's visibility, keyed by the fixed GUID
 * and bound to the CYVIVEXEnvironment given to the constructor. The constructor hands GUID and the
 * environment to the SystemClassifications base, then sets the coded name, namespace and
 * description. DeliverDesignMetaProperties overrides the base member to supply a single
 * LongInteger design meta property named by ARITEM_VISIBLE_PROPERTY_NAME.
 */
using System;
using System.Security.Permissions;
using System.DirectoryServices.AccountManagement;
using System.Runtime.InteropServices;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Content;
using System.ComponentModel.Composition;
using System.Xml.Serialization;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// classification for having control of the AR item in the objects properties
    /// </summary>
    public class ARItemObjectVisibility : SystemClassifications
    {
        /// <summary>
        /// contstructor
        /// </summary>
        /// <param name="environment">environment in which classification should be deployed</param>
        public ARItemObjectVisibility(CYVIVEXEnvironment environment)
            : base(GUID, environment)
        {
            // The namespace string matches the one in ARContentReference, so these two
            // classifications differ only by CodedName and GUID.
            CodedName = @"SYSCLS_AR_ITEM_OBJECT_VIS";
            CodedNamespace = @"System.Classification.ARMARKER";
            CodedDescription = "Classification for control of the ARItems visibility";
        }
        protected override CYVIVEXClassList<MetaProperty> DeliverDesignMetaProperties()

        {
            // A new list is built on every call, holding one LongInteger property created through
            // Environment with a null final argument.
            return new CYVIVEXClassList<MetaProperty>()
            {
                SystemDesignMetaProperty.CreateSystemDesignMetaProperty(Environment, PropertyTypes.LongInteger, ARITEM_VISIBLE_PROPERTY_NAME, null)
            };
        }

        /// <summary>
        /// Static, so every instance of this classification passes the same identity to the base
        /// constructor.
        /// </summary>
        public static Guid GUID = new Guid("6C112C96-AD18-4594-86D3-906C5E480626");
        /// <summary>
        /// Public so other code can read or set the visibility value by this property name.
        /// </summary>
        public static string ARITEM_VISIBLE_PROPERTY_NAME = "ARITEM_VISIBLE";
    }
}
