/*
 * Declares the custom child item template classification, with a fixed GUID and a single
 * TEMPLATE_UID meta property registered in the constructor.
 */
using System;
using System.Collections.Generic;
namespace CYVIVEX.Kernel.Classification
{
    public class ChildItemTemplateClassification : SystemClassification
    {
        public static Guid GUID = new Guid("0000DAE1-CF17-4BCD-987D-9C83E4713041");

        /// <summary>
        /// TEMPLATE_NAME and TEMPLATE_UID reuse the identifiers of the child area and content area
        /// template classes but hold different values, so qualify them with the class name.
        /// </summary>
        public static string TEMPLATE_NAME = "CHILDITEMTEMPLATE_NAME";
        public static readonly Guid TEMPLATE_UID = Guid.Parse("68997516-b03f-4e69-bb31-2916017181f6");

        public ChildItemTemplateClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_CHILDITEMTEMPLATE";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Custom Child Item template classification object";

            DefineMetaProperties(new List<Guid> { TEMPLATE_UID });
        }
    }
}
