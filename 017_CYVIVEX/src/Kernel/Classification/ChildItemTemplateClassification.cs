/*
 * Reads the name of the template used for a content's child items from the CHILDITEMTEMPLATE_NAME
 * string property. The Boolean result tells whether that value could be read.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{    
    public class ChildItemTemplateClassification : BaseClassification, IChildItemTemplateClassification
    {
        public static Guid GUID = new Guid("0000DAE1-CF17-4BCD-987D-9C83E4713041");

        public static string TEMPLATE_NAME = "CHILDITEMTEMPLATE_NAME";

        public ChildItemTemplateClassification(string sessionId) : base(sessionId)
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
