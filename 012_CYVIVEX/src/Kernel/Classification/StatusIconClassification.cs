/*
 * Defines the status icon classification under the namespace string
 * System.Classification.Deprecated. It declares one meta property named STATUSICON.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class StatusIconClassification : SystemClassification
    {
        public StatusIconClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_STATUSICON";
            CodedNamespace   = "System.Classification.Deprecated";   
            CodedDescription = "Status icon classification object";

            DefineMetaProperties(new List<Guid>{STATUS_ICON_PROPERTY_UID});
        }

        public static Guid GUID = new Guid("A1FAFB95-5B68-4558-B3AB-ED744412B7E1");   

        /// <summary>
        /// Differs in both name and UID from ObjectWithStatusIconClassification's STATUSICONID, so
        /// the two icon properties are separate.
        /// </summary>
        public static string STATUS_ICON_PROPERTY_NAME = "STATUSICON";
        public static readonly Guid STATUS_ICON_PROPERTY_UID = Guid.Parse("d7cab875-0ea3-423f-9833-576ee789de03");
    }
}
