using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// One property value of an instance (listed in the instance's Properties).
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMProperty : SMObject
    {
    }
}
