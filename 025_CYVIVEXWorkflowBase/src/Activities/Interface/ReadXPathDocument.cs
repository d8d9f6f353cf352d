/*
 * Loads an XML file into a read-only XPathDocument for later XPath queries. Result is true when
 * the document was loaded, and false for an empty file name.
 */
using System.Activities;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Designers;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    [System.ComponentModel.Designer(typeof(UBIKXMLActivityDesigner))]
    [Category("CYVIVEX Data Exchange")]
    public class ReadXPathDocument : NativeActivity<bool>, IUBIKActivity
    {
        public InArgument<string> FileName { get; set; }

        public OutArgument<XPathDocument> XPathDocument { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            string fileName = FileName.Get(context);

            if (fileName != "")
            {
                // Parse lets files that have a DOCTYPE load instead of being rejected by the
                // default Prohibit setting; a null XmlResolver means no external DTD or entity is
                // fetched.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
                XPathDocument xd;
                // XPathDocument reads the whole input when it is built, so the reader and its file
                // can be closed right after construction.
                using (XmlReader reader = XmlReader.Create(fileName, settings))
                {
                    xd = new XPathDocument(reader);
                }
                if (DocumentIsValid(xd))
                {
                    XPathDocument.Set(context, xd);

                    result = true;
                }
                else
                    result = false;
            }

            Result.Set(context, result);

        }

        private bool DocumentIsValid(XPathDocument doc)
        {
            return true;
        }

    }
}
