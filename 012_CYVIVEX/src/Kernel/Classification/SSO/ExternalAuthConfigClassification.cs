/*
 * Declares the system classification for external authentication configuration under a fixed GUID,
 * with three meta properties: a metaclass id, a sync operation and a client configuration. Each
 * has a const property name and a readonly UID, and the constructor registers the three UIDs.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification.SSO
{
    public class ExternalAuthConfigClassification : SystemClassification
    {
        /// <summary>
        /// Unlike the property UIDs, this GUID is a non-readonly static field.
        /// </summary>
        public static Guid GUID = new Guid("8ca1dfa3-9621-4100-82d6-0bf1b5cb5aec");
        public const string MC_ID_PROPERTY_NAME = "MP_METACLASSID";
        public const string SYNC_OPERATION_PROPERTY_NAME = "MP_SYNCOPERATION";
        public const string CLIENT_CONFIG_PROPERTY_NAME = "MP_CLIENTCONFIG";
        public static readonly Guid MC_ID_PROPERTY_UID = Guid.Parse("98f734a9-c39c-49fe-8929-6234256f0743");
        public static readonly Guid SYNC_OPERATION_PROPERTY_UID = Guid.Parse("500d1f45-95a4-4a9f-86f8-143f72553021");
        public static readonly Guid CLIENT_CONFIG_PROPERTY_UID = Guid.Parse("956efd94-db34-45d5-965b-0c262af71137");
        /// <summary>
        /// Sets the coded name, namespace and description first, then defines the meta properties
        /// from the UID list.
        /// </summary>
        public ExternalAuthConfigClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {

            CodedName = "SYSCLS_EXTERNALAUTHCONFIG";
            CodedNamespace = "System.Classification.SSO";
            CodedDescription = "External auth config classification object";

            // Only the three UIDs are passed; the *_PROPERTY_NAME constants are not part of the
            // definition.
            DefineMetaProperties(new List<Guid>()
            {
                MC_ID_PROPERTY_UID,
                SYNC_OPERATION_PROPERTY_UID,
                CLIENT_CONFIG_PROPERTY_UID
            });
        }
    }
}
