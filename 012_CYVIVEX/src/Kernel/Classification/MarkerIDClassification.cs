/*
 * Defines an older scan classification for marker IDs. It owns no property UID of its own and
 * declares IDMarkerScanQueryClassification's MARKERID_PROPERTY_UID instead.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class MarkerIDClassification : SystemClassification
    {
        public static Guid GUID = new Guid("FDB0605C-C547-40E8-9ABC-43C215AD961E");

        /// <summary>
        /// Holds the same string as IDMarkerScanQueryClassification.MARKERID_PROPERTY_NAME, kept as
        /// a separate field.
        /// </summary>
        public static string PROPERTY_NAME = "MARKERID";

        public MarkerIDClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_MARKERID_OLD";
            CodedNamespace   = "System.Classification.Scan";   
            CodedDescription = "Marker ID classification object (old)";

            DefineMetaProperties(new System.Collections.Generic.List<Guid>{IDMarkerScanQueryClassification.MARKERID_PROPERTY_UID});
        }
    }
}
