using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of a workflow, which code snippets can call.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMWorkflow : SMObject
    {
    }
}
