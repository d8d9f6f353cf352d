/*
 * Class-level attribute holding one category string, read through Value; the constructor always
 * replaces the "[N/A]" initializer.
 */
using System;

namespace CYVIVEX.WorkflowBase.Attributes {
    [AttributeUsage(AttributeTargets.Class)]
    public class Category : System.Attribute {
        protected string m_value = "[N/A]";

        public Category(string value) {
            m_value = value;
        }

        public string Value { get { return m_value; } }
    }
}
