/*
 * Declares the geo tag classification with no meta properties of its own. Its Inheritance getter
 * asks the data factory for GeoClassification's MetaClass on each read, and its setter throws
 * NotSupportedException.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class GeoTagClassification : SystemClassification
    {
        public static Guid GUID = new Guid("E9A88554-F13E-4759-A244-8CBF422EA373");

        public GeoTagClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_GEO_TAG";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Geo tag classification object";
        }

        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(GeoClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
