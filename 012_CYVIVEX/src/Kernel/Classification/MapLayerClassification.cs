/*
 * Declares the map layer classification, which MapLayerWithIconClassification names as its parent.
 * It holds a fixed GUID and coded texts and defines no meta properties.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class MapLayerClassification : SystemClassification
    {
        public static Guid GUID = new Guid("8E3E912A-A802-419F-80CA-FE4C788CE4C8");

        public MapLayerClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_MAPLAYER";
            CodedNamespace = "System.Classification.Map";
            CodedDescription = "Map layer classification object";
        }
    }
}
