/*
 * Defines the safety relevant document classification with a fixed GUID and one meta property,
 * seen. It reports the document classification, not the file document classification, as its
 * parent.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class SafetyRelevantDocumentClassification : SystemClassification
    {
        public static Guid GUID = new Guid("8D66E0DB-877F-46B5-83AF-F691AD8F5DF3");

        /// <summary>
        /// The name is a compile-time constant, so other assemblies embed its value when they are
        /// built.
        /// </summary>
        public const string SEEN_PROPERTY_NAME = "SEEN";
        public static readonly Guid SEEN_PROPERTY_UID = Guid.Parse("eb35726b-4c33-46b2-97c8-d1736899f600");

        public SafetyRelevantDocumentClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            this.CodedName = "SYSCLS_SAFETY_RELEVANT_DOCUMENT";
            this.CodedNamespace = "System.Classification.Document";
            this.CodedDescription = "Safety relevant document classification object";
            DefineMetaProperties(new List<Guid>() { SEEN_PROPERTY_UID });
        }

        public override MetaClass Inheritance
        {
            get
            {
                return base.Environment.CYVIVEXDataFactory().MetaClass(DocumentClassification.GUID);
            }
            // The parent is fixed in code; assigning it throws.
            set { throw new NotSupportedException(); }
        }
    }
}
