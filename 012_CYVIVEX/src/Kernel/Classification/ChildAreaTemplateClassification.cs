/*
 * Declares the custom child area template classification: a fixed GUID and one meta property,
 * TEMPLATE_UID. The constructor passes it to DefineMetaProperties after setting the coded texts.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ChildAreaTemplateClassification : SystemClassification
    {
        public static Guid GUID = new Guid("00009EEA-33E9-43D2-80E9-8022C645FE1E");

        /// <summary>
        /// This is the name paired with TEMPLATE_UID, and its value differs from the child item
        /// template name.
        /// </summary>
        public static string TEMPLATE_NAME = "CHILDAREATEMPLATE_NAME";
        public static readonly Guid TEMPLATE_UID = Guid.Parse("261c01b7-6d2c-4e43-95c0-74016ce7f155");

        public ChildAreaTemplateClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_CHILDAREATEMPLATE";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Custom Child Area template classification object";

            DefineMetaProperties(new List<Guid> { TEMPLATE_UID });
        }
    }
}
