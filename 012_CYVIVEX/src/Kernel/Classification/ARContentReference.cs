/*
 * Defines a system classification for AR content references, keyed by the fixed GUID and bound to
 * the CYVIVEXEnvironment given to the constructor. The constructor hands GUID and the environment
 * to the SystemClassifications base, then sets the coded name, namespace and description.
 * DeliverDesignMetaProperties overrides the base member to supply a single UnicodeTns design meta
 * property named by ARCONTENT_REFERENCE_PROPERTY_NAME.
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
    /// classification for marker that are pushed onto project for streaming
    /// </summary>
    public class ARContentReference : SystemClassifications
    {
        /// <summary>
        /// contstructor
        /// </summary>
        /// <param name="environment">environment in which classification should be deployed</param>
        public ARContentReference(CYVIVEXEnvironment environment)
            : base(GUID, environment)
        {
            // The namespace string matches the one in ARItemObjectVisibility, so these two
            // classifications differ only by CodedName and GUID.
            CodedName = @"SYSCLS_ARCONTENTREFERENCE";
            CodedNamespace = @"System.Classification.ARMARKER";
            CodedDescription = "Classification for AR Content Reference";
        }
        protected override CYVIVEXClassList<MetaProperty> DeliverDesignMetaProperties()

        {
            // A new list is built on every call, holding one property created through Environment
            // with a null final argument.
            return new CYVIVEXClassList<MetaProperty>()
            {
                SystemDesignMetaProperty.CreateSystemDesignMetaProperty(Environment, PropertyTypes.UnicodeTns, ARCONTENT_REFERENCE_PROPERTY_NAME, null)
            };
        }

        /// <summary>
        /// Static, so every instance of this classification passes the same identity to the base
        /// constructor.
        /// </summary>
        public static Guid GUID = new Guid("A1340DF9-8E7E-4DBD-B450-52531FB64610");
        /// <summary>
        /// Public so other code can find the property by name once it is created.
        /// </summary>
        public static string ARCONTENT_REFERENCE_PROPERTY_NAME = "ARCONTENT";
    }
}
