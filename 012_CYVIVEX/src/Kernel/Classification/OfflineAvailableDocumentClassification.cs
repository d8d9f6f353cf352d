/*
 * Defines the classification that marks documents for offline availability, with a fixed GUID, one
 * meta property and the file document classification as its parent.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// Defines a classification to mark documents as "available in offline use"
    /// </summary>
    public class OfflineAvailableDocumentClassification : SystemClassification
    {
        /// <summary>
        /// The meta class guid.
        /// </summary>
        public static Guid GUID = new Guid("F10A6DB6-73FE-4CF5-87CF-1938CB0FA7C3");

        /// <summary>
        /// Name and UID of the single meta property; the constructor registers only the UID.
        /// </summary>
        public static string OFFLINE_AVAILABLE_PROPERTY_NAME = "OFFLINE_AVAILABLE";
        public static readonly Guid OFFLINE_AVAILABLE_PROPERTY_UID = Guid.Parse("0eab1fe2-1ca6-449d-b484-626b22b633b6");

        public OfflineAvailableDocumentClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            this.CodedName = "SYSCLS_OFFLINE_AVAILABLE_DOCUMENT";
            this.CodedNamespace = "System.Classification.Document";
            this.CodedDescription = "Document with configurable offline availability classification object";
            // Description is copied from CodedDescription, so both hold the same text after
            // construction.
            this.Description = CodedDescription;
            DefineMetaProperties(new List<Guid>() { OFFLINE_AVAILABLE_PROPERTY_UID });
        }

        public override MetaClass Inheritance
        {
            get
            {
                // Resolved through the environment's data factory on every read; setting the
                // parent throws NotSupportedException because it is fixed in code.
                return base.Environment.CYVIVEXDataFactory().MetaClass(FileDocumentClassification.GUID);
            }
            set { throw new NotSupportedException(); }
        }
    }
}
