using System;

namespace CYVIVEX.Data.SystemDefinitions
{
    /// <summary>
    /// Short help text describing what the objects of a system meta class are.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class DAFHelpTextAttribute : Attribute
    {
        public DAFHelpTextAttribute(string helpText)
        {
            HelpText = helpText;
        }

        public string HelpText { get; }
    }
}
