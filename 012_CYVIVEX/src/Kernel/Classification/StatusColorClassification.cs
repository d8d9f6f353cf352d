/*
 * Defines the status color classification with one meta property, STATUSCOLOR. It has no
 * Inheritance override, so its parent comes from the base class.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class StatusColorClassification : SystemClassification
    {
        public StatusColorClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_STATUSCOLOR";
            CodedNamespace   = "System.Classification.Status";   
            CodedDescription = "Status color classification object";

            DefineMetaProperties(new List<Guid>{STATUSCOLOR_UID});
        }
        public static Guid GUID = new Guid("1E84CF6C-CF6D-49B7-8EAF-C013CB384DC5");

        /// <summary>
        /// String name that goes with STATUSCOLOR_UID on the next line.
        /// </summary>
        public static string STATUSCOLOR_NAME = "STATUSCOLOR";
        public static readonly Guid STATUSCOLOR_UID = Guid.Parse("86aac775-18fa-40a7-a0f0-2ea65f6ada15");
    }
}
