/*
 * Defines the classification for configurable offline sync levels under a fixed GUID with a single
 * child depth meta property, which the constructor registers by UID.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Defines a classification for all configurable offline sync levels
    /// </summary>
    public class OfflineSyncLevelClassification : SystemClassification
    {
        /// <summary>
        /// Name of the child depth property; its UID is PROPERTY_UID_CHILD_DEPTH below.
        /// </summary>
        public const string PROPERTY_NAME_CHILD_DEPTH = "CHILD_DEPTH";
        /// <summary>
        /// The meta class guid.
        /// </summary>
        public static Guid GUID = new Guid("D1E7055D-A967-42CB-A258-1DD503BDA865");

        private static OfflineSyncLevelClassification m_instance = null;

        public static Guid PROPERTY_UID_CHILD_DEPTH = System.Guid.Parse("F78B0AFC-A7D6-4028-A3A1-EDD3609B96F7");

        /// <summary>
        /// Sets the coded name, description and namespace, then defines the one property;
        /// Description itself is not set here.
        /// </summary>
        public OfflineSyncLevelClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            this.CodedName = "SYSCLS_OFFLINE_SYNC_LEVEL";
            this.CodedDescription = "Configurable Offline Sync Levels";
            this.CodedNamespace = "System.Classification.Content";

            DefineMetaProperties(new List<Guid>() { PROPERTY_UID_CHILD_DEPTH });
        }
    }
}
