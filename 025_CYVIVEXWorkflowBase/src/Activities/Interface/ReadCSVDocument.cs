/*
 * Reads a delimited text file and returns it as an XPathDocument. The row and column element
 * names, the separator, the header flag and the input encoding come from the arguments. The
 * conversion itself is done by Utilities.GetXElementFromCSV; this activity names the root after
 * the file and wraps the XElement so it can be queried. Result is true when a document was
 * produced, and false for an empty file name.
 */
using System;
using System.Activities;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Linq;

using CYVIVEX.Kernel;
using CYVIVEX.WorkflowBase.Designers;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    [System.ComponentModel.Designer(typeof(UBIKXMLActivityDesigner))]
    [Category("CYVIVEX Data Exchange")]
    public class ReadCSVDocument : NativeActivity<bool>, IUBIKActivity
    {
        public InArgument<string> FileName { get; set; }
        public InArgument<bool> FirstRowIsHeader { get; set; }
        public InArgument<char> Separator { get; set; }
        public InArgument<string> RowName { get; set; }
        public InArgument<string> ColumnName { get; set; }
        public InArgument<string> InputEncoding { get; set; }

        public OutArgument<XPathDocument> XPathDocument { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = false;
            string fileName = FileName.Get(context);
            bool firstRowIsHeader = FirstRowIsHeader.Get(context);
            string rowName = RowName.Get(context);
            string colName = ColumnName.Get(context);
            string encoding = InputEncoding.Get(context);
            char separator = Separator.Get(context);

            // Only the empty string is rejected here; the result then stays false and
            // XPathDocument is not set.
            if (fileName != "")
            {
                // Turns the encoding name from the argument into an Encoding object through the
                // shared helper.
                Encoding usedEncoding = Utilities.EvaluateEncoding(encoding);

                // The root name is the text after the last backslash, made into a valid XML name;
                // for example "C:\data\my file.csv" becomes "my file.csv" and then
                // "my_x0020_file.csv".
                XElement xel = Utilities.GetXElementFromCSV(fileName, XmlConvert.EncodeName(fileName.Substring(fileName.LastIndexOf('\\') + 1)), rowName, colName, separator, firstRowIsHeader, usedEncoding, 100000);
                // The XElement is read through an XmlReader to build a read-only XPathDocument
                // suited to XPath queries.
                System.Xml.XmlReader xr = xel.CreateReader();
                XPathDocument xd = new XPathDocument(xr);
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
