/*
 * Class-level attribute holding one display-name string, read through Value; the constructor
 * always replaces the "[N/A]" initializer.
 */
using System;

namespace CYVIVEX.WorkflowBase.Attributes {
    [AttributeUsage(AttributeTargets.Class)]
    public class DisplayName : System.Attribute {
        protected string m_value = "[N/A]";

        public DisplayName(string value) {
            m_value = value;
        }

        public string Value { get { return m_value; } }
    }
}
