/*
 * Declares the geography multi-line classification with no meta properties of its own. Its fixed
 * parent is GeographyClassification, looked up through the data factory on each read.
 * RoutingGraphClassification names this class as its parent.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class GeoMultiLineClassification : SystemClassification
    {
        public static Guid GUID = new Guid("71704918-F875-4A4A-89E8-1FF3592BB9BC");

        public GeoMultiLineClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_GEO_MULTI_LINE";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Geography Multi Line Classification Object";
        }

        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(GeographyClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
