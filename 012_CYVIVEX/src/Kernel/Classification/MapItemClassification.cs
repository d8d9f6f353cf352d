/*
 * Declares the map item classification, with one meta property, LAYERID_PROPERTY_UID, registered
 * in the constructor.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class MapItemClassification : SystemClassification
    {
        public static Guid GUID = new Guid("0AD7F22A-D033-4F7F-AAA9-22A0A63D19DE");

        /// <summary>
        /// This name string is paired with LAYERID_PROPERTY_UID. The class overrides no parent, so
        /// this is the only meta property it defines itself.
        /// </summary>
        public static string LAYERID_PROPERTY_NAME = "LAYERID";
        public static readonly Guid LAYERID_PROPERTY_UID = Guid.Parse("141dc853-c0e5-4f8b-b4aa-eb8feed676a1");
        
        public MapItemClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_MAPITEM";
            CodedNamespace = "System.Classification.Map";
            CodedDescription = "Map item classification object";

            DefineMetaProperties(new List<Guid> { LAYERID_PROPERTY_UID });
        }
    }
}
