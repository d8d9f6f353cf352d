/*
 * Defines the free-text query classification. It is an internal system classification with one
 * meta property, FREETEXT_PROPERTY_UID, and its parent is always the query classification.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    class FreeTextQueryClassification : SystemClassification
    {
        public const string FREETEXT_PROPERTY_NAME = "FREETEXT";

        public FreeTextQueryClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_FREETEXTQUERY";
            CodedNamespace   = "System.Classification.Query";   
            CodedDescription = "Free text query classification object";

            DefineMetaProperties(new List<Guid>{FREETEXT_PROPERTY_UID});
        }

        public static Guid GUID = new Guid("FB668267-1C7B-4DB0-B373-6A16CA3FF6CB");

        public static readonly Guid FREETEXT_PROPERTY_UID = Guid.Parse("86bbcf8a-d6de-4011-b879-e84258056cae");

        /// <summary>
        /// Resolved through the data factory on every read, so the parent is always
        /// QueryClassification's metaclass. Assigning a value throws NotSupportedException.
        /// </summary>
        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(QueryClassification.GUID); set => throw new NotSupportedException(); }
    }
}
