/*
 * Declares the routing graph classification with no meta properties of its own. Its parent is
 * GeoMultiLineClassification, which names GeographyClassification, so the chain has two steps
 * resolved through the data factory.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class RoutingGraphClassification : SystemClassification
    {
        public static Guid GUID = new Guid("E94EBA26-0082-4478-B612-9B2D9F9FD175");

        public RoutingGraphClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ROUTING_GRAPH";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Routing Graph classification object";
        }

        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(GeoMultiLineClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
