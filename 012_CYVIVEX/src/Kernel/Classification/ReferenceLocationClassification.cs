/*
 * Declares the reference location classification, which adds one orientation meta property and
 * names GeoClassification as its fixed parent.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ReferenceLocationClassification : SystemClassification
    {
        public static Guid GUID = new Guid("788B3114-554E-4A5B-881E-318B23D87129");

        /// <summary>
        /// This is the name and UID pair for orientation. TrilaterationBeaconClassification stores
        /// the string "REFERENCE_LOCATION", which is a separate property with its own UID.
        /// </summary>
        public static string ORIENTATION_PROPERTY_NAME = "ORIENTATION";
        public static readonly Guid ORIENTATION_PROPERTY_UID = Guid.Parse("59853b02-3c8e-469f-bee9-93ca6d73e8f2");

        public ReferenceLocationClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_REFERENCE_LOCATION";
            CodedNamespace = "System.Classification.Geo";
            CodedDescription = "Reference Location classification object";

            DefineMetaProperties(new List<Guid> { ORIENTATION_PROPERTY_UID });
        }

        /// <summary>
        /// The parent is resolved through the data factory on each read, and the setter throws
        /// NotSupportedException.
        /// </summary>
        public override MetaClass Inheritance
        {
            get => Environment.CYVIVEXDataFactory().MetaClass(GeoClassification.GUID);

            set => throw new NotSupportedException();
        }
    }
}
