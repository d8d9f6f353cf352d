/*
 * Evaluates an XPath expression and returns the matching nodes as a list of navigators. The
 * navigator argument is used when it is set; otherwise a navigator is created from the
 * XPathDocument argument. SingleNode picks between taking the first match and taking all matches.
 * Result is true only when at least one node matched; XPathResult is left unset otherwise. Errors
 * raised while evaluating, such as an invalid expression, are logged and turned into a false
 * result.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Xml.XPath;

using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Designers;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    [System.ComponentModel.Designer(typeof(UBIKXPathActivityDesigner))]
    [Category("CYVIVEX Data Exchange")]
    public class GetXPathResult : NativeActivity<bool>, IUBIKActivity
    {
        public InArgument<XPathDocument> XPathDocument { get; set; }
        public InArgument<System.Xml.XPath.XPathNavigator> XPathNavigator { get; set; }
        public InArgument<string> XPathExpression { get; set; }
        /// <summary>
        /// A plain property rather than an argument, so it is fixed at design time and cannot be
        /// bound to a workflow expression.
        /// </summary>
        public bool SingleNode { get; set; }
        public OutArgument<List<XPathNavigator>> XPathResult { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            bool singleNode = this.SingleNode;
            XPathNavigator nav = XPathNavigator.Get(context);
            // The XPathDocument argument is read only when no navigator is supplied.
            if (nav == null)
            {
                XPathDocument doc = XPathDocument.Get(context);
                nav = doc.CreateNavigator();
            }
            string xPathExpression = XPathExpression.Get(context);

            try
            {

                List<XPathNavigator> resultList = new List<XPathNavigator>();
                if (singleNode)
                {
                    // Returns a navigator on the first node in document order, or null when
                    // nothing matches.
                    XPathNavigator xnav = nav.SelectSingleNode(xPathExpression);
                    if (xnav != null)
                    {
                        resultList.Add(xnav);
                        result = true;
                        XPathResult.Set(context, resultList);
                    }
                }
                else
                {
                    XPathNodeIterator iter = nav.Select(xPathExpression);
                    // Checking Count first means an empty match leaves XPathResult unset rather
                    // than setting it to an empty list.
                    if (iter.Count > 0)
                    {
                        while (iter.MoveNext())
                        {
                            // The iterator's Current moves with each MoveNext, so each node is
                            // cloned with CreateNavigator to keep its own position in the list.
                            resultList.Add(iter.Current.CreateNavigator());
                        }
                        result = true;
                        XPathResult.Set(context, resultList);
                    }
                }


            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogWorkflowOutput(-1, ex.Message, null, "GetXPathResult");
                result = false;
            }

            Result.Set(context, result);

        }

    }

}
