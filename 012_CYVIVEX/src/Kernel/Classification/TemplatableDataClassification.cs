/*
 * Defines the templatable data classification in the replication namespace. It declares one meta
 * property, ISTEMPLATE, with a fixed UID.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class TemplatableDataClassification : SystemClassification
    {
        public TemplatableDataClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_TEMPLATABLE_DATA";
            CodedNamespace   = "System.Classification.Replication";   
            CodedDescription = "Templatable data classification object";

            // Declares only ISTEMPLATE_PROPERTY_UID. That static field is set before this
            // constructor reads it.
            DefineMetaProperties(new List<Guid>{ISTEMPLATE_PROPERTY_UID});
        }
        public static Guid GUID = new Guid("49749FE8-0338-4910-A730-2660C74577B6");

        public static string ISTEMPLATE_PROPERTY_NAME = "ISTEMPLATE";
        public static readonly Guid ISTEMPLATE_PROPERTY_UID = Guid.Parse("2efbee2f-c643-4939-946e-7a19e144f81f");
    }
}
