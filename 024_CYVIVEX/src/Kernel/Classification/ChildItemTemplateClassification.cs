/*
 * Tags content that names a template for its child items, storing the name as one string property.
 * Its key differs from the child-area template key, so one content can carry both names.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class ChildItemTemplateClassification : BaseClassification, IChildItemTemplateClassification
    {
        public static Guid GUID = new Guid("0000DAE1-CF17-4BCD-987D-9C83E4713041");

        public static string TEMPLATE_NAME = "CHILDITEMTEMPLATE_NAME";

        public override Guid ClassificationUID
        {
            get { return ChildItemTemplateClassification.GUID; }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                return new string[]{TEMPLATE_NAME};
            }
        }

        /// <summary>
        /// The result and the out value come straight from the base TryGetValue lookup on the
        /// CHILDITEMTEMPLATE_NAME key.
        /// </summary>
        public bool TryGetTemplateName(IContent content, out string templateName)
        {
            return TryGetValue<string>(content, out templateName, TEMPLATE_NAME);
        }
    }
}
