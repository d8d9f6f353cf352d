/*
 * Defines the offline sync configuration classification with a fixed GUID and two meta properties,
 * configuration and sub levels, which the constructor registers by UID.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Kernel.Classification
{
    public class OfflineSyncConfigClassification : SystemClassification
    {
        public static Guid GUID = new Guid("EFDB1089-3F50-40E6-A66D-6B0F1603C7DD");

        /// <summary>
        /// Each name constant pairs with the UID below it; only the UIDs are passed to
        /// DefineMetaProperties.
        /// </summary>
        public static string CONFIGURATION_NAME = "CONFIGURATION";
        public static readonly Guid CONFIGURATION_UID = Guid.Parse("f685f133-d38c-4058-8abd-0b719f2a41f2");
        public static string SUBLEVELS_NAME = "SUB_LEVELS";
        public static readonly Guid SUBLEVELS_UID = Guid.Parse("660c98d6-9efa-4fca-9b87-c8ab4ca3fd3e");

        /// <summary>
        /// No Inheritance override is declared here, so the parent is whatever the base class
        /// provides.
        /// </summary>
        public OfflineSyncConfigClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            this.CodedName = "SYSCLS_OFFLINE_SYNC_CONFIGURATION ";
            this.CodedNamespace = "System.Classification.Content";
            this.CodedDescription = "Offline Sync Configuration Classification Object";

            DefineMetaProperties(new List<Guid>() { CONFIGURATION_UID, SUBLEVELS_UID });
        }
    }
}
