/*
 * Reads the name of the template used for a content's child area from the CHILDAREATEMPLATE_NAME
 * string property. The Boolean result tells whether that value could be read.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class ChildAreaTemplateClassification : BaseClassification, IChildAreaTemplateClassification
    {
        public static Guid GUID = new Guid("00009EEA-33E9-43D2-80E9-8022C645FE1E");

        public static string TEMPLATE_NAME = "CHILDAREATEMPLATE_NAME";

        public ChildAreaTemplateClassification(string sessionId) : base(sessionId)
        {
        }
        public override Guid ClassificationUID
        {
            get
            {
                return GUID;
            }
        }

        public bool TryGetTemplateName(IContent content, out string templateName)
        {
            // The result and the out value come straight from the base TryGetValue lookup on the
            // template property.
            return TryGetValue(content, out templateName, TEMPLATE_NAME);
        }

    }
}
