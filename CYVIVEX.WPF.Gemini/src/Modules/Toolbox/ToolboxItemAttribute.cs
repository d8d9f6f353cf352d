using System;

namespace CYVIVEX.WPF.Gemini.Modules.Toolbox
{
    /// <summary>
    /// Puts the marked element type into the toolbox while a document of the given type is active,
    /// under a name and a category, with an icon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ToolboxItemAttribute : Attribute
    {
        public ToolboxItemAttribute(Type documentType, string name, string category, string iconSource = null)
        {
            DocumentType = documentType;
            Name = name;
            Category = category;
            IconSource = iconSource;
        }

        public Type DocumentType { get; private set; }

        public string Name { get; private set; }

        public string Category { get; private set; }

        public string IconSource { get; private set; }
    }
}
