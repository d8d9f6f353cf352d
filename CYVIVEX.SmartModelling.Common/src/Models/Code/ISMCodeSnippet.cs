namespace CYVIVEX.SmartModelling.Common.Models.Code
{
    /// <summary>
    /// A piece of a meta class's code: the default code the class gets and the custom code that
    /// overrides it (IsOverridden), the class it is written for (Description) and the class the
    /// generated class derives from (Inheritance).
    /// </summary>
    public interface ISMCodeSnippet
    {
        string Description { get; }

        string Inheritance { get; }

        string DefaultCode { get; set; }

        string CustomCode { get; set; }

        bool IsOverridden { get; set; }

        /// <summary>
        /// True when the snippet comes from an ancestor class.
        /// </summary>
        bool IsInherited { get; }
    }
}
