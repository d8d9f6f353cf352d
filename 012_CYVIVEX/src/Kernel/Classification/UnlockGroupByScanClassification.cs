/*
 * Defines the classification for unlocking a group of objects by scan. It is a child of the
 * unlock-by-scan classification and declares one meta property, UNLOCK_CODE, with a fixed UID.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class UnlockGroupByScanClassification : SystemClassification
    {
        public const string UNLOCK_CODE_PROPERTY_NAME = "UNLOCK_CODE";
        public static readonly Guid UNLOCK_CODE_PROPERTY_UID = Guid.Parse("5606c9ce-4abf-460e-9283-c57953be21ce");

        public UnlockGroupByScanClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_UNLOCK_GROUP_BY_SCAN";
            CodedNamespace   = "System.Classification.Scan";   
            CodedDescription = "Unlock a group of objects by scan classification object";

            DefineMetaProperties(new List<Guid>{UNLOCK_CODE_PROPERTY_UID });
        }
        public static Guid GUID = new Guid("000007B9-83AB-4566-B9AB-B1D4BE861777");

        /// <summary>
        /// Resolved on each read from the data factory by UnlockByScanClassification.GUID.
        /// Assignment throws NotSupportedException.
        /// </summary>
        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(UnlockByScanClassification.GUID); set => throw new NotSupportedException(); }
    }
}
