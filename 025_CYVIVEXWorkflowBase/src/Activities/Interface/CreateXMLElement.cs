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
        [Browsable(false)]
        public Activity Body { get; set; }
        public InArgument<XmlElement> ParentElement { get; set; }
        /// <summary>
        /// Creates an element under ParentElement or under the element made by the nearest
        /// enclosing CreateXMLElement, then runs Body so that nested activities can attach to it.
        /// </summary>
        public OutArgument<XmlElement> CreatedElement { get; set; }
        public Activity<string> ElementName { get; set; }
        public Activity<string> ElementValue { get; set; }
        public Activity<string> ElementComment { get; set; }

        private XmlDocument m_doc = null;
        private XmlElement m_parent = null;
        private Guid m_executionId = Guid.Empty;
        private XmlElement m_newElement = null;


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
            metadata.AddArgument(new RuntimeArgument("ParentElement", typeof(System.Xml.XmlElement), ArgumentDirection.In));
            metadata.AddArgument(new RuntimeArgument("CreatedElement", typeof(System.Xml.XmlElement), ArgumentDirection.Out));
            
        }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = true;
            ExecutionId = Guid.NewGuid();
            m_parent = ParentElement.Get(context);
            XMLDocumentProperty xmldoc = context.Properties.Find("XMLDocumentProperty") as XMLDocumentProperty;
            // The first element given an explicit parent publishes its document as an execution
            // property, so nested activities without a parent share that document.
            if (xmldoc == null)
            {
                if (m_parent != null)
                {
                    m_doc = m_parent.OwnerDocument;
                    context.Properties.Add("XMLDocumentProperty", new XMLDocumentProperty(m_doc, this, m_parent));
                }
            }
            else
            {
                m_doc = xmldoc.XMLDocument;
            }

            if (m_parent == null)
            {
                object go = this;
                do
                {
                    // Climbs the non-public Parent chain until an ancestor has a recorded element
                    // in the document property; m_parent stays null if none is found.
                    go = go.GetType().GetProperty("Parent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(go, null);
                    m_parent = go is IUBIKNestableActivity && xmldoc != null ? xmldoc.GetExecutionInfo(go as IUBIKNestableActivity) : null;
                    if (go == null)
                    {
                        break;
                    }
                } while (m_parent == null && go != null);
            }

            if (ElementName != null) context.ScheduleActivity<string>(ElementName, OnNameEvaluated);
            
            Result.Set(context, result);
        }

        /// <summary>
        /// Creates the element once the name is known, appends it to the parent and records it
        /// against this activity, so nested children can find it as their parent.
        /// </summary>
        private void OnNameEvaluated(NativeActivityContext context, ActivityInstance completedInstance, string result)
        {
            // Creates the element with no prefix and no namespace.
            m_newElement = m_doc.CreateElement("",result, "");
            m_parent.AppendChild(m_newElement);
            CreatedElement.Set(context, m_newElement);
            XMLDocumentProperty xmldoc = context.Properties.Find("XMLDocumentProperty") as XMLDocumentProperty;
            if (xmldoc != null)
            {
                xmldoc.SetExecutionInfo(this, m_newElement);
            }
            if (ElementValue != null) context.ScheduleActivity<string>(ElementValue, OnValueEvaluated);
            if (ElementComment != null) context.ScheduleActivity<string>(ElementComment, OnCommentEvaluated);
            Result.Set(context, true);
            // Body is scheduled after the value and comment expressions are queued, so children
            // are attached under this element after its recorded execution info is set.
            if (Body != null) context.ScheduleActivity(Body, OnComplete);
        }

        private void OnValueEvaluated(NativeActivityContext context, ActivityInstance completedInstance, string result)
        {
            XmlText v = m_doc.CreateTextNode(result);
            m_newElement.AppendChild(v);
        }

        private void OnCommentEvaluated(NativeActivityContext context, ActivityInstance completedInstance, string result)
        {
            XmlComment v = m_doc.CreateComment(result);
            m_newElement.AppendChild(v);
        }

        private void OnComplete(NativeActivityContext context, ActivityInstance completedInstance)
        {
        }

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
