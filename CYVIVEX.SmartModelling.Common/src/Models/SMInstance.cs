using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of an instance (a content object) of a meta class, with its property values.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMInstance : SMObject, IScopable
    {
        [DataMember]
        private SMCollection<SMProperty> _properties = new SMCollection<SMProperty>();

        [DataMember]
        public SMMetaClass MetaClass { get; set; }

        public SMCollection<SMProperty> Properties
        {
            get { return _properties ?? (_properties = new SMCollection<SMProperty>()); }
        }

        protected override void CopyLists()
        {
            base.CopyLists();
            _properties = new SMCollection<SMProperty>(Properties);
        }
    }
}
