/*
 * Execution property that shares one XmlDocument with the activities nested in a scope. It also
 * maps each nestable activity's ExecutionId to the root element that activity created.
 * CreateXMLScope registers it under the same string as Name, and children look it up to reach the
 * document and their scope's root.
 */
using System;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;
using System.Activities.Presentation.Toolbox;
using System.Activities.Validation;
using System.Activities.XamlIntegration;
using System.Xml;



namespace CYVIVEX.WorkflowBase.Activities.Interface
{
    public class XMLDocumentProperty : NestedExecutionProperty<XmlElement>, IExecutionProperty
    {

        private XmlDocument m_doc;
        /// <summary>
        /// Hides the base Name constant; its value must match the property name that CreateXMLScope
        /// adds to the context.
        /// </summary>
        public const string Name = "XMLDocumentProperty";

        public XMLDocumentProperty(XmlDocument document) : base()
        {
            m_doc = document;
        }

        public XMLDocumentProperty(XmlDocument document, Guid id, XmlElement root) : this(document)
        {
            // The dictionary is new at this point, so Add cannot hit a duplicate key here.
            m_executionInfos.Add(id, root);
        }

        public XMLDocumentProperty(XmlDocument document, IUBIKNestableActivity na, XmlElement root)
            : this(document, na.ExecutionId, root)
        {
        }

        public XmlDocument XMLDocument
        {
            get { return m_doc; }
        }
    }
}
