/*
 * Builds an in-memory XML document with one root element and hands it to the child activities
 * while they run, one after another. Execute creates the document, adds an XML declaration if
 * needed, adds the root and publishes an XMLDocumentProperty keyed by this activity's ExecutionId.
 * It then schedules the first child. OnChildCompleted moves an index forward and schedules each
 * next child; after the last one it saves the document when a file name was given. The
 * implementation variables current, document and docFileName carry state from Execute into the
 * completion callbacks.
 */
using System;
using System.Activities;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;

using CYVIVEX.Kernel;
using CYVIVEX.DataExchange;
using CYVIVEX.WorkflowBase.Designers;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    [Designer(typeof(UBIKXMLScopeDesigner))]
    [CYVIVEX.WorkflowBase.Attributes.Category("CYVIVEX Data Exchange")]
    public class CreateXMLScope : NativeActivity<bool>, IUBIKActivity, IUBIKNestableActivity
    {
        /// <summary>
        /// Root element name used when XMLRootName is null, empty or whitespace.
        /// </summary>
        private const string ROOT_NODE = "CyvivexXMLData";

        [Browsable(false)]
        public Collection<Activity> Activities { get; set; }
        [Browsable(false)]
        public Collection<Variable> Variables { get; set; }

        public InArgument<string> FileName { get; set; }
        public InArgument<string> Encoding { get; set; }
        public InArgument<BaseClass> CYVIVEXObject { get; set; }
        public OutArgument<XmlElement> XMLElement { get; set; }
        public InArgument<string> XMLRootName { get; set; }
        
        /// <summary>
        /// Index of the child now running; it starts at 0 because Execute schedules Activities[0]
        /// without setting it.
        /// </summary>
        private Variable<int> current = new Variable<int>
        {
            Default = 0
        };
        /// <summary>
        /// The document built for this run, read back after the last child finishes so it can be
        /// saved.
        /// </summary>
        private Variable<XmlDocument> document = new Variable<XmlDocument>();
        /// <summary>
        /// File name captured in Execute so OnChildCompleted can decide whether to save; null or
        /// empty means no file is written.
        /// </summary>
        private Variable<string> docFileName = new Variable<string>();

        /// <summary>
        /// Set once per activity, not per run: it keys the root in each run's own execution
        /// property, so overlapping runs and nested scopes each find their own root.
        /// </summary>
        private Guid m_uid = System.Guid.NewGuid();
        /// <summary>
        /// Satisfies IUBIKNestableActivity; XMLDocumentProperty uses this id as the key for this
        /// scope's root element.
        /// </summary>
        public Guid ExecutionId
        {
            get { return m_uid; }
            private set { m_uid = value; }
        }

        public CreateXMLScope()
        {
            Activities = new Collection<Activity>();
            Variables = new Collection<Variable>();
        }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = true;

            docFileName.Set(context, FileName != null ? FileName.Get(context) : null);
            string xmlRootName = XMLRootName != null ? XMLRootName.Get(context) : null;
            XmlDocument xmlDoc = new XmlDocument();
            document.Set(context, xmlDoc);

            string xmlEncoding = Encoding != null ? Encoding.Get(context) : null;
            // The declaration is written only when an encoding is given; for example "UTF-8"
            // yields version 1.0 with encoding UTF-8 and no standalone attribute.
            if (! string.IsNullOrEmpty(xmlEncoding))
            {
                XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", xmlEncoding, null);
                xmlDoc.AppendChild(xmldecl);
            }

            // Empty prefix and namespace give an unqualified root; a blank XMLRootName falls back
            // to ROOT_NODE.
            XmlElement root = xmlDoc.CreateElement("", string.IsNullOrWhiteSpace(xmlRootName) ? ROOT_NODE : xmlRootName, "");
            xmlDoc.AppendChild(root);

            if (XMLElement != null) XMLElement.Set(context, root);

            // The property is added before any child is scheduled so that children can already
            // find the document and this scope's root through the context.
            context.Properties.Add("XMLDocumentProperty", new XMLDocumentProperty(xmlDoc, this, root));

            // With no children OnChildCompleted never runs, so the document is not saved to a
            // file.
            if (Activities.Count > 0)
            {
                context.ScheduleActivity(Activities[0], OnChildCompleted);
            }

            // Result is set to true before the children run and does not depend on their outcome.
            Result.Set(context, result);
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            metadata.SetChildrenCollection(Activities);
            metadata.SetVariablesCollection(Variables);

            // Implementation variables are private to this activity and hidden from the children
            // and from the public Variables collection.
            metadata.AddImplementationVariable(current);
            metadata.AddImplementationVariable(document);
            metadata.AddImplementationVariable(docFileName);

            Utilities.AddBoundArgument(metadata, FileName, "FileName", typeof(string), ArgumentDirection.In);
            Utilities.AddBoundArgument(metadata, Encoding, "Encoding", typeof(string), ArgumentDirection.In);
            Utilities.AddBoundArgument(metadata, CYVIVEXObject, "CYVIVEXObject", typeof(BaseClass), ArgumentDirection.In);
            Utilities.AddBoundArgument(metadata, XMLRootName, "XMLRootName", typeof(string), ArgumentDirection.In);


            Utilities.AddBoundArgument(metadata, XMLElement, "XMLElement", typeof(XmlElement), ArgumentDirection.Out);
        }

        void OnChildCompleted(NativeActivityContext context, ActivityInstance completed)
        {
            // With three children: the first completes at index 0 and index 1 is scheduled, then
            // index 2; when the third completes nextIndex is 3, which is not below Count, so the
            // save branch runs.
            int currentIndex = current.Get(context);
            int nextIndex = currentIndex + 1;

            if (nextIndex < Activities.Count)
            {
                context.ScheduleActivity(Activities[nextIndex], OnChildCompleted);
                current.Set(context, nextIndex);
            }
            else
            {
                // all chilren are completed
                string fileName = docFileName.Get(context);
                if (!String.IsNullOrEmpty(fileName)) document.Get(context).Save(fileName);
            }
        }


        /// <summary>
        /// Returning true lets a child wait on a bookmark and leave the workflow idle while this
        /// scope is still running.
        /// </summary>
        protected override bool CanInduceIdle
        {
            get
            {
                return true;
            }
        }
    }
}
