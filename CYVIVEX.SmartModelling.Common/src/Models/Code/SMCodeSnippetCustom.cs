using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models.Code
{
    /// <summary>
    /// A free custom code code snippet of a meta class.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMCodeSnippetCustom : SMCodeSnippet
    {
    }
}
