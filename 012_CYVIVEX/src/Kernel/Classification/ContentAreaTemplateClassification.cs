/*
 * Declares the content area template classification: a fixed GUID, one TEMPLATE_UID meta property,
 * and the coded name, namespace and description set in the constructor.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ContentAreaTemplateClassification : SystemClassification
    {
        public static Guid GUID = new Guid("829DB37D-2668-4987-BAAF-F4907CA7B5BD");

        public static string TEMPLATE_NAME = "CONTENTAREATEMPLATE_NAME";
        public static readonly Guid TEMPLATE_UID = Guid.Parse("506ca2e7-b110-4940-958a-bd6e73be418a");

        public ContentAreaTemplateClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_CONTENTAREATEMPLATE";
            CodedNamespace = "System.Classification.Presentation";
            CodedDescription = "Custom Content Area Template Classification Object";

            // Only TEMPLATE_UID is passed here; TEMPLATE_NAME is declared beside it as the
            // matching name.
            DefineMetaProperties(new List<Guid> { TEMPLATE_UID });
        }
    }
}
