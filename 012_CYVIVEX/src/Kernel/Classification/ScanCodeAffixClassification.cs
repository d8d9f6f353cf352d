/*
 * Defines the scan code affix classification. It declares two meta properties, a code prefix and a
 * code suffix, each with a string name and a fixed UID.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ScanCodeAffixClassification : SystemClassification
    {
        public ScanCodeAffixClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_SCAN_CODE_AFFIX_CLASSIFICATION";
            CodedNamespace   = "System.Classification.Scan";   
            CodedDescription = "Scan Code Affix Classification Object";

            // Prefix is listed before suffix. Both UIDs are static readonly fields that are set
            // before this constructor runs.
            DefineMetaProperties(new List<Guid>{CODE_PREFIX_UID, CODE_SUFFIX_UID});
        }
        public static Guid GUID = new Guid("6E2D1F09-9F22-4BAC-952D-8E117617B259");

        public static string CODE_PREFIX_NAME = "CODE_PREFIX";
        public static readonly Guid CODE_PREFIX_UID = Guid.Parse("964051c0-3cc1-4379-ad8d-b00f0e245a6b");

        public static string CODE_SUFFIX_NAME = "CODE_SUFFIX";
        public static readonly Guid CODE_SUFFIX_UID = Guid.Parse("5c5f8abe-7c1e-4644-b9d1-f903d00fe8cc");
    }
}
