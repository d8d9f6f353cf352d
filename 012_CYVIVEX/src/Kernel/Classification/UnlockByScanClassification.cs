/*
 * Defines the unlock-by-scan classification. It declares no meta properties and is the parent of
 * UnlockGroupByScanClassification.
 */
using System;

namespace CYVIVEX.Kernel.Classification
{
    public class UnlockByScanClassification : SystemClassification
    {
        public UnlockByScanClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_UNLOCK_BY_SCAN";
            CodedNamespace   = "System.Classification.Scan";   
            CodedDescription = "Unlock objects by scan classification object";
        }
        public static Guid GUID = new Guid("71C906EA-F7F9-4971-BB32-C616EE4A2566");
    }
}
