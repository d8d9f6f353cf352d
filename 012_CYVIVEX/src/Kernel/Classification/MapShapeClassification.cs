/*
 * Declares the map shape classification, which reuses GeographyClassification's Z level meta
 * property and names ArchiveClassification as its fixed parent.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class MapShapeClassification : SystemClassification
    {
        public static Guid GUID = new Guid("5DF644AE-E0EC-43B0-9F55-A20BD0A2488C");

        /// <summary>
        /// This name has no UID of its own. The constructor registers
        /// GeographyClassification.Z_LEVEL_PROPERTY_UID, whose name string is also "Z_LEVEL".
        /// </summary>
        public static String Z_LEVEL_NAME = "Z_LEVEL";

        public MapShapeClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_MAPSHAPE";
            CodedNamespace = "System.Classification.Map";
            CodedDescription = "Map Shape Classification Object";

            DefineMetaProperties(new List<Guid> { GeographyClassification.Z_LEVEL_PROPERTY_UID });
        }

        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(ArchiveClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
