using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models.ACM
{
    /// <summary>
    /// A model put into an application context's scope: wraps the scoped model (SMObject) with what
    /// the scope says about it. The scope has its own UBIKID; the scoped model keeps its own.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class SMScopedObject<T> : SMObject where T : SMObject
    {
        [DataMember]
        public T SMObject { get; set; }
    }
}
