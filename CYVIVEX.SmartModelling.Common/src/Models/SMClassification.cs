using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of a classification: a meta class that other meta classes implement, adding its
    /// meta properties to theirs.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMClassification : SMMetaClass
    {
    }
}
