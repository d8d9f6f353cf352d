using System;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Classification for documents, which should remain at their creation position, if a move would occur.
    /// </summary>
    public class RemainAtCreationClassification : SystemClassification
    {
        /// <summary>
        /// Static classification guid
        /// </summary>
        public static Guid GUID = new Guid("8F341BB3-C50E-467F-8528-A38300BBC563");

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="environment">Environment to use</param>
        public RemainAtCreationClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            // Marks documents that keep their creation position; it has no metaproperties and no
            // parent override.
            CodedName = "SYSCLS_REMAINATCREATION";
            CodedNamespace = "System.Classification.Content";
            CodedDescription = "Remain at creation classification object";
        }
    }
}
