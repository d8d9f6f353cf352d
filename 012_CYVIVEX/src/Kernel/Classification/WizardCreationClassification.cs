using System;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classification for content created through a wizard, without metaproperties.
    /// </summary>
    public class WizardCreationClassification : SystemClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("8F645BD9-6357-417E-9638-073FBC17B833");

        /// <summary>
        /// Type-Based-Function to ensure a high type safety.
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public WizardCreationClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_WIZARDCREATION";
            CodedNamespace = "System.Classification.Content";
            CodedDescription = "Wizard creation classification object";
        }
    }
}
