/*
 * Defines a scan-namespace query classification with one meta property, IDMARKER_PROPERTY_UID. Its
 * parent is the query classification.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class IDMarkerQueryClassification : SystemClassification
    {
        public static Guid GUID = new Guid("AEC341BB-9FEF-43B5-ABEA-B2F54C647EF7");

        public static string IDMARKER_PROPERTY_NAME = "IDMARKER";
        public static readonly Guid IDMARKER_PROPERTY_UID = Guid.Parse("d5dc3144-78cb-4c2c-b4e8-28be37302aa1");

        /// <summary>
        /// Passes GUID to the base, so every instance has that fixed identity. The coded name and
        /// description mark it as the old ID marker query.
        /// </summary>
        public IDMarkerQueryClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_ID_MARKER_QUERY_OLD";
            CodedNamespace   = "System.Classification.Scan";   
            CodedDescription = "ID marker query classification object (old)";

            DefineMetaProperties(new List<Guid>{IDMARKER_PROPERTY_UID});
        }

        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(QueryClassification.GUID); set => throw new NotSupportedException(); }
    }
}
