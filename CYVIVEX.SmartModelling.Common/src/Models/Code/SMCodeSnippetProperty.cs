using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models.Code
{
    /// <summary>
    /// A property code snippet of a meta class.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMCodeSnippetProperty : SMCodeSnippet
    {
    }
}
