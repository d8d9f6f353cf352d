using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models.ACM
{
    /// <summary>
    /// An instance scoped into an application context.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMScopedInstance : SMScopedObject<SMInstance>
    {
    }
}
