using System;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Root classification of the content namespace, with no metaproperties and no parent override.
    /// </summary>
    public class RootClassification : SystemClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("3464D39D-C3C6-49B7-A4E0-8EA918B10134");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public RootClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ROOT";
            CodedNamespace = "System.Classification.Content";
            CodedDescription = "Root classification object";
        }
    }
}
