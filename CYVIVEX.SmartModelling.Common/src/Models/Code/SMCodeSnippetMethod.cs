using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models.Code
{
    /// <summary>
    /// A method code snippet of a meta class.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMCodeSnippetMethod : SMCodeSnippet
    {
    }
}
