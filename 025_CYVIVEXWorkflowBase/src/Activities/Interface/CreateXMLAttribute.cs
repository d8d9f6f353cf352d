/*
 * Adds a named attribute to an XML element. Execute resolves the owning document and the parent
 * element, either from ParentElement or from the XMLDocumentProperty that an enclosing
 * CreateXMLElement put into the context, and then evaluates AttributeName. Its callback creates
 * and appends the attribute and publishes it, then evaluates AttributeValue and assigns it to that
 * same attribute. Document, parent and the new attribute are kept in implementation variables so
 * that the callbacks of the same execution can reach them.
 */
using System;
using System.Xml;
using System.Activities;
using CYVIVEX.WorkflowBase.Attributes;
using System.ComponentModel;
using CYVIVEX.WorkflowBase.Designers;

namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    /// <summary>Creates an XML attribute for an XML element created by a CreateXMLElement activity.</summary>
    [Designer(typeof(UBIKXMLAttributeDesigner))]
    [CYVIVEX.WorkflowBase.Attributes.Category("CYVIVEX Data Exchange")]
    public class CreateXMLAttribute : NativeActivity<bool>, IUBIKActivity, IUBIKNestableActivity
    {
        /// <summary>
        /// Optional: when unset, the parent element is taken from the nearest nestable ancestor
        /// recorded in the document property.
        /// </summary>
        public InArgument<XmlElement> ParentElement { get; set; }
        public OutArgument<XmlAttribute> CreatedAttribute { get; set; }
        public Activity<string> AttributeName { get; set; }
        public Activity<string> AttributeValue { get; set; }

        /// <summary>
        /// Stays Guid.Empty until the first Execute, which replaces it with a fresh id on every
        /// run.
        /// </summary>
        private Guid m_uid = Guid.Empty;
        private Variable<XmlDocument> m_docVar = new Variable<XmlDocument>();
        private Variable<XmlElement> m_parentVar = new Variable<XmlElement>();
        private Variable<XmlAttribute> m_newAttributeVar = new Variable<XmlAttribute>();

        /// <summary>Initializes a new instance of the CreateXMLAttribute activity.</summary>
        public CreateXMLAttribute()
            : base()
        {}

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            metadata.AddChild(AttributeName);
            metadata.AddChild(AttributeValue);
            metadata.AddImplementationVariable(m_docVar);
            metadata.AddImplementationVariable(m_parentVar);
            metadata.AddImplementationVariable(m_newAttributeVar);
            Utilities.AddBoundArgument(metadata, ParentElement, "ParentElement", typeof(System.Xml.XmlElement), ArgumentDirection.In);
            Utilities.AddBoundArgument(metadata, CreatedAttribute, "CreatedAttribute", typeof(System.Xml.XmlAttribute), ArgumentDirection.Out);
        }

        protected override void Execute(NativeActivityContext context)
        {
            bool result = true;
            ExecutionId = Guid.NewGuid();
            XmlDocument doc = null;
            XmlElement parent = ParentElement != null ? ParentElement.Get(context) : null;
            // The property is looked up by the same literal name that CreateXMLElement uses when
            // it registers one. Without it, the document comes from the parent's OwnerDocument. If
            // there is neither a property nor a ParentElement, doc stays null.
            XMLDocumentProperty xmldoc = context.Properties.Find("XMLDocumentProperty") as XMLDocumentProperty;
            if (xmldoc == null)
            {
                if (parent != null)
                {
                    doc = parent.OwnerDocument;
                }
            }
            else
            {
                doc = xmldoc.XMLDocument;
            }

            // Without a ParentElement the ancestors are searched for the nearest nestable activity
            // whose created element is recorded in the document property; parent stays null if
            // none is found.
            if (parent == null)
            {
                object go = this;
                do
                {
                    go = go.GetType().GetProperty("Parent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(go, null);
                    parent = go is IUBIKNestableActivity && xmldoc != null ? xmldoc.GetExecutionInfo(go as IUBIKNestableActivity) : null;
                    if (go == null)
                    {
                        // The root activity has no Parent, so the climb stops there with parent
                        // still null.
                        break;
                    }
                } while (parent == null && go != null);
            }

            m_docVar.Set(context, doc);
            m_parentVar.Set(context, parent);

            // Without an AttributeName nothing is created and no value is evaluated, but Result is
            // still true.
            if (AttributeName != null) context.ScheduleActivity<string>(AttributeName, OnNameEvaluated);

            Result.Set(context, result);
        }

        private void OnNameEvaluated(NativeActivityContext context, ActivityInstance completedInstance, string result)
        {
            // Relies on doc and parent stored by Execute in this same execution.
            // XmlAttributeCollection.Append removes any existing attribute with the same name, so
            // a repeated name replaces the earlier attribute instead of duplicating it.
            XmlAttribute newAttribute = m_docVar.Get(context).CreateAttribute(result);
            m_parentVar.Get(context).Attributes.Append(newAttribute);
            m_newAttributeVar.Set(context, newAttribute);
            // CreatedAttribute is set before the value is evaluated; it holds the same object,
            // which receives its Value once OnValueEvaluated runs.
            if (CreatedAttribute != null) CreatedAttribute.Set(context, newAttribute);
            if (AttributeValue != null) context.ScheduleActivity<string>(AttributeValue, OnValueEvaluated);
        }

        private void OnValueEvaluated(NativeActivityContext context, ActivityInstance completedInstance, string result)
        {
            // Sets the value on the attribute created in OnNameEvaluated; a null AttributeValue
            // leaves it empty.
            m_newAttributeVar.Get(context).Value = result;
        }

        /// <summary>
        /// Child evaluations are cancelled only when cancellation was actually requested.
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
        /// Exposes the per-run id required by IUBIKNestableActivity.
        /// </summary>
        public Guid ExecutionId
        {
            get 
            { 
                return m_uid; 
            }
            private set
            {
                m_uid = value;    
            }
        }

        #endregion
    }
}
