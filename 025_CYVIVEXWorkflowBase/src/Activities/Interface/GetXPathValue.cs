/*
 * Evaluates an XPath expression against a navigator and returns the text it finds through
 * XPathValue, while Result reports whether anything matched. An expression starting with "@" is
 * read as an attribute of the navigator's current node in XPathNamespace. Any other expression
 * selects the first matching node. Exceptions are logged and give false.
 */
using System;
using System.Xml.XPath;
using System.Activities;
using System.ComponentModel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    /// <summary>Evaluates an XPath expression on an XML element produced by an import </summary>
    [Designer(typeof(UBIKXPathActivityDesigner))]
    [CYVIVEX.WorkflowBase.Attributes.Category("CYVIVEX Data Exchange")]
    public class GetXPathValue : NativeActivity<bool>, IUBIKActivity
    {
        /// <summary>Navigator instance for an XML tree object</summary>
        [RequiredArgument]
        public InArgument<XPathNavigator> XPathNavigator { get; set; }
        /// <summary>XPath expression to be evaluated by the navigation activity.</summary>
        [RequiredArgument]
        public InArgument<string> XPathExpression { get; set; }
        /// <summary>Namespace in which the XPath expression shall be evaluated.</summary>
        public InArgument<string> XPathNamespace { get; set; }
        public OutArgument<string> XPathValue { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            string value = "";
            XPathNavigator navigator = XPathNavigator.Get(context);
            string expression = XPathExpression.Get(context);
            string nspace = XPathNamespace.Get(context);

            // default namespace
            if (string.IsNullOrEmpty(nspace))
            {
                // An empty namespace means no namespace; it is used only for the attribute branch.
                nspace = "";
            }

            // For an empty or whitespace-only expression, XPathValue is never set and Result stays
            // false.
            if (!string.IsNullOrWhiteSpace(expression))
            {
                try
                {
                    if (expression.StartsWith("@"))
                    {
                        // For "@id" this reads attribute "id". GetAttribute returns "" when the
                        // attribute is missing, so the match is decided separately by Select: a
                        // present but empty attribute still yields true.
                        value = navigator.GetAttribute(expression.Substring(1, expression.Length-1), nspace);
                        result = (navigator.Select(expression).Count > 0);
                    }
                    else
                    {
                        // When no node matches, value stays "" and result stays false, while
                        // XPathValue is still set to "".
                        var node = navigator.SelectSingleNode(expression);
                        if (node != null)
                        {
                            value = node.Value;
                            result = true;
                        }
                    }
                    XPathValue.Set(context, value);
                }
                catch (Exception ex)
                {
                    result = false;
                    // The error is logged and XPathValue is left unset.
                    CYVIVEXKernel.LogWorkflowOutput(-1, ex.Message, null, "GetXPathValue");
                    Result.Set(context, false);
                }
            }
            Result.Set(context, result);
        }
    }
}
