using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classification for documents to be shown automatically in a zoomed view.
    /// </summary>
    public class AutoZoomClassification : SystemClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("3F6FC476-7C18-4212-A4F7-9A41821EBCD6");

        /// <summary>
        /// Stores the initial zoom level for documents shown in a zoomed view.
        /// </summary>
        public static string INITIAL_ZOOM_LEVEL_NAME = "INITIAL_ZOOM_LEVEL";
        public static readonly Guid INITIAL_ZOOM_LEVEL_UID = Guid.Parse("46ef3667-c6df-4b22-9b57-f00fb291e23a");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public AutoZoomClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            // Unlike most classifications here, the coded name has no system prefix, and lookups
            // by name must use it as it stands.
            CodedName = "AUTO_ZOOM_CLASSIFICATION";
            CodedNamespace = "System.Classification.Document";
            CodedDescription = "Initial zoom classification";
            // The visible description is copied from the coded description.
            Description = CodedDescription;
            DefineMetaProperties(new List<Guid>() { INITIAL_ZOOM_LEVEL_UID });
        }
    }
}
