/*
 * Declares the geography line classification: a fixed GUID, coded texts, and no meta properties of
 * its own. Its read-only parent is resolved from GeographyClassification.GUID on each Inheritance
 * read.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class GeoLineClassification : SystemClassification
    {
        public static Guid GUID = new Guid("5741F190-AF37-4C17-9EBE-0103BBF21635");

        public GeoLineClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_GEO_LINE";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Geography Line Classification Object";
        }

        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(GeographyClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
