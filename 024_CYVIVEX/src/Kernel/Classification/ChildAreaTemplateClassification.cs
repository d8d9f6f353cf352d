/*
 * Tags content that names a template for its child areas, storing the template name as a single
 * string property and reading it back by that key.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public class ChildAreaTemplateClassification : BaseClassification, IChildAreaTemplateClassification
    {
        public static Guid GUID = new Guid("00009EEA-33E9-43D2-80E9-8022C645FE1E");

        public static string TEMPLATE_NAME = "CHILDAREATEMPLATE_NAME";

        public override Guid ClassificationUID
        {
            get { return ChildAreaTemplateClassification.GUID; }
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
        /// CHILDAREATEMPLATE_NAME key.
        /// </summary>
        public bool TryGetTemplateName(IContent content, out string templateName)
        {
            return TryGetValue<string>(content, out templateName, TEMPLATE_NAME);
        }
    }
}
