/*
 * Defines the alternative view presentation classification under a fixed GUID, with one meta
 * property identified by ALTERNATIVE_PARENT_UID_UID that the constructor registers after setting
 * the coded texts.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class AlternativeViewClassification : SystemClassification
    {
        public static Guid GUID = new Guid("00004032-312F-4DF8-AD2D-789E34EC3D72");

        /// <summary>
        /// This name string is paired with the UID below, but only the UID is passed to
        /// DefineMetaProperties.
        /// </summary>
        public static string ALTERNATIVE_PARENT_UID = "PARENT_ID";
        public static readonly Guid ALTERNATIVE_PARENT_UID_UID = Guid.Parse("cddeaca9-0923-4e9b-bfa6-9d22a35692e2");

        public AlternativeViewClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_ALTERNATIVEVIEW";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Alternative View classification object";

            DefineMetaProperties(new List<Guid> { ALTERNATIVE_PARENT_UID_UID });
        }
    }
}
