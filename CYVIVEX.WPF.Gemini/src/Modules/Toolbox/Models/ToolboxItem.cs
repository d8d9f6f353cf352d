using System;

namespace CYVIVEX.WPF.Gemini.Modules.Toolbox.Models
{
    /// <summary>
    /// An entry of the toolbox; dragged onto a document as data of the format "GeminiToolboxItem", the
    /// document creates an element of ItemType.
    /// </summary>
    public class ToolboxItem
    {
        public const string DataFormat = "GeminiToolboxItem";

        public Type DocumentType { get; set; }

        public string Name { get; set; }

        public string Category { get; set; }

        public Uri IconSource { get; set; }

        public Type ItemType { get; set; }
    }
}
