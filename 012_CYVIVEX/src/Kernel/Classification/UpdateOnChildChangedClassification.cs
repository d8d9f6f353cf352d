using System;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classification whose items are updated when a child changes; the object container derives
    /// from it.
    /// </summary>
    public class UpdateOnChildChangedClassification : SystemClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("C177B4C8-A568-4D33-8A21-A3BC807083A7");

        /// <summary>
        /// Type-Based-Function to ensure high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public UpdateOnChildChangedClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_UPDATEONCHILDCHANGED";
            CodedNamespace = "System.Classification.Content";
            CodedDescription = "Update when child was changed classification object";
        }
    }
}
