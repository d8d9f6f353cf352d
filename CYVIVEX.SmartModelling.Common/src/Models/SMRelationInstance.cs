using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of a relation instance: the instance of a relation's data class that links two
    /// instances.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMRelationInstance : SMInstance
    {
    }
}
