/*
 * Defines the status classification for objects with a status icon. It declares one meta property
 * whose string name is STATUSICONID.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithStatusIconClassification : SystemClassification
    {
        public ObjectWithStatusIconClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName     = "SYSCLS_OBJECT_WITH_STATUSICON";
            CodedNamespace = "System.Classification.Status";   
            CodedDescription = "Object with status icon classification";

            DefineMetaProperties(new List<Guid> {STATUSICON_UID });
        }
        public static Guid GUID = new Guid("5AE51147-D19C-447A-A477-6A1E0297BB20");
   
        /// <summary>
        /// STATUSICONID differs from StatusIconClassification's STATUSICON, and the UIDs differ
        /// too, so the two properties are distinct.
        /// </summary>
        public static string STATUSICON_NAME = "STATUSICONID";
        public static readonly Guid STATUSICON_UID = Guid.Parse("274ee108-dcb6-49af-a54b-0c77b53ffd52");
    }
}
