/*
 * Creates an XML element under a parent and can fill it with a text value, a comment and a Body of
 * nested activities. The first element that runs with an explicit ParentElement and finds no
 * XMLDocumentProperty in the context registers one, so that its descendants can share the
 * document. Once the element name is evaluated, the element is appended, recorded against this
 * activity in that property, and then the value, the comment and the Body are scheduled. Nested
 * elements or attributes without a ParentElement climb their ancestors and take the element
 * recorded for the nearest nestable one.
 */
using System;
using System.Xml;
using System.Activities;
using System.ComponentModel;
using CYVIVEX.WorkflowBase.Attributes;
using CYVIVEX.WorkflowBase.Designers;
using CYVIVEX.Kernel;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    /// <summary>Creates an XML element for a given parent element. If no [Parent Element] has been supplied, the activity tries to get one from its next ancestor element that is a [CreateXMLElement] activity.</summary>
    [Designer(typeof(UBIKXMLElementDesigner))]
    [CYVIVEX.WorkflowBase.Attributes.Category("CYVIVEX Data Exchange")]
    public class CreateXMLElement : NativeActivity<bool>, IUBIKActivity, IUBIKNestableActivity
    {
        /// <summary>
        /// Nested activities. They start only after this element exists and is recorded, so they
        /// can attach to it.
        /// </summary>
        [Browsable(false)]
        public Activity Body { get; set; }
        /// <summary>
        /// Optional: when unset, the parent comes from the nearest nestable ancestor recorded in
        /// the document property.
        /// </summary>
        public InArgument<XmlElement> ParentElement { get; set; }
        public OutArgument<XmlElement> CreatedElement { get; set; }
        public Activity<string> ElementName { get; set; }
        public Activity<string> ElementValue { get; set; }
        public Activity<string> ElementComment { get; set; }

        // Set once per activity, not per run, so that overlapping runs, each with its own document
        // property, still find their elements under this id.
        private Guid m_executionId = Guid.NewGuid();
        private Variable<XmlDocument> m_docVar = new Variable<XmlDocument>();
        private Variable<XmlElement> m_parentVar = new Variable<XmlElement>();
        private Variable<XmlElement> m_newElementVar = new Variable<XmlElement>();


        /// <summary>Initializes a new instance of the CreateXMLElement activity.</summary>
        public CreateXMLElement()
            : base()
        {}

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            metadata.AddChild(Body);
            metadata.AddChild(ElementName);
            metadata.AddChild(ElementValue);
            metadata.AddChild(ElementComment);
            metadata.AddImplementationVariable(m_docVar);
            metadata.AddImplementationVariable(m_parentVar);
            metadata.AddImplementationVariable(m_newElementVar);
            Utilities.AddBoundArgument(metadata, ParentElement, "ParentElement", typeof(System.Xml.XmlElement), ArgumentDirection.In);
            Utilities.AddBoundArgument(metadata, CreatedElement, "CreatedElement", typeof(System.Xml.XmlElement), ArgumentDirection.Out);
            
        }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = true;
            XmlDocument doc = null;
            XmlElement parent = ParentElement != null ? ParentElement.Get(context) : null;
            XMLDocumentProperty xmldoc = context.Properties.Find("XMLDocumentProperty") as XMLDocumentProperty;
            if (xmldoc == null)
            {
                if (parent != null)
                {
                    doc = parent.OwnerDocument;
                    // Registering the property here makes it visible to the activities this
                    // element schedules. Its presence also stops nested elements from registering
                    // a second one.
                    context.Properties.Add("XMLDocumentProperty", new XMLDocumentProperty(doc, this, parent));
                }
            }
            else
            {
                // Inside an existing scope the shared document is used, even when a ParentElement
                // is given.
                doc = xmldoc.XMLDocument;
            }

            if (parent == null)
            {
                object go = this;
                do
                {
                    // Climbs the non-public Parent chain until an ancestor has a recorded element
                    // in the document property; parent stays null if none is found.
                    go = go.GetType().GetProperty("Parent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(go, null);
                    // An ancestor counts only once it has recorded its element through
                    // SetExecutionInfo.
                    parent = go is IUBIKNestableActivity && xmldoc != null ? xmldoc.GetExecutionInfo(go as IUBIKNestableActivity) : null;
                    if (go == null)
                    {
                        break;
                    }
                } while (parent == null && go != null);
            }

            m_docVar.Set(context, doc);
            m_parentVar.Set(context, parent);

            // Without an ElementName nothing is created, and the value, comment and Body never
            // run.
            if (ElementName != null) context.ScheduleActivity<string>(ElementName, OnNameEvaluated);
            
            Result.Set(context, result);
        }

        private void OnNameEvaluated(NativeActivityContext context, ActivityInstance completedInstance, string result)
        {
            // The empty prefix and namespace URI create the element with no namespace.
            XmlElement newElement = m_docVar.Get(context).CreateElement("",result, "");
            // Relies on doc and parent from Execute in this same execution; a parent that could
            // not be found leaves the variable null.
            m_parentVar.Get(context).AppendChild(newElement);
            m_newElementVar.Set(context, newElement);
            if (CreatedElement != null) CreatedElement.Set(context, newElement);
            XMLDocumentProperty xmldoc = context.Properties.Find("XMLDocumentProperty") as XMLDocumentProperty;
            if (xmldoc != null)
            {
                // Recording the element before Body is scheduled below is what lets nested
                // activities find it as their parent. Without a property, nothing is recorded.
                xmldoc.SetExecutionInfo(this, newElement);
            }
            if (ElementValue != null) context.ScheduleActivity<string>(ElementValue, OnValueEvaluated);
            if (ElementComment != null) context.ScheduleActivity<string>(ElementComment, OnCommentEvaluated);
            // Result is set to true again here, once the element has been appended.
            Result.Set(context, true);
            if (Body != null) context.ScheduleActivity(Body, OnComplete);
        }

        private void OnValueEvaluated(NativeActivityContext context, ActivityInstance completedInstance, string result)
        {
            // The value becomes a text node child of the new element, next to any comment and Body
            // output.
            XmlText v = m_docVar.Get(context).CreateTextNode(result);
            m_newElementVar.Get(context).AppendChild(v);
        }

        private void OnCommentEvaluated(NativeActivityContext context, ActivityInstance completedInstance, string result)
        {
            XmlComment v = m_docVar.Get(context).CreateComment(result);
            m_newElementVar.Get(context).AppendChild(v);
        }

        /// <summary>
        /// Completion callback for Body; nothing needs to follow it.
        /// </summary>
        private void OnComplete(NativeActivityContext context, ActivityInstance completedInstance)
        {
        }

        /// <summary>
        /// Child evaluations and Body are cancelled only when cancellation was actually requested.
        /// </summary>
        protected override void Cancel(NativeActivityContext context)
        {
            System.Console.WriteLine("Cancel");
            if (context.IsCancellationRequested)
            {
                System.Console.WriteLine("IsCancellationRequested");
                context.CancelChildren();
            }
        }

        protected override void Abort(NativeActivityAbortContext context)
        {
            base.Abort(context);
            System.Console.WriteLine("Abort Reason: {0}", context.Reason.Message);
        }

        #region IUBIKNestableActivity Members

        /// <summary>
        /// Key under which the document property records this activity's element for lookup by
        /// descendants.
        /// </summary>
        public Guid ExecutionId 
        { 
            get 
            { 
                return m_executionId; 
            } 
            private set
            {
                m_executionId = value;
            }
        }

        #endregion
    }
}
