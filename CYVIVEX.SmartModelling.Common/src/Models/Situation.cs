using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// A set of smart models seen together: what a worksheet shows, what a project holds or what an
    /// import produced. AllModels are the models present; Deleted are the ones taken out, kept so
    /// that whoever shows the situation can remove them too. Written and read with the
    /// DataContractSerializer keeping object references (the graphs' save files).
    /// </summary>
    [DataContract(IsReference = true)]
    public class Situation
    {
        [DataMember]
        private SMCollection<SMObject> _allModels = new SMCollection<SMObject>();

        [DataMember]
        private SMCollection<SMObject> _deleted = new SMCollection<SMObject>();

        public SMCollection<SMObject> AllModels
        {
            get { return _allModels ?? (_allModels = new SMCollection<SMObject>()); }
        }

        public SMCollection<SMObject> Deleted
        {
            get { return _deleted ?? (_deleted = new SMCollection<SMObject>()); }
        }
    }
}
