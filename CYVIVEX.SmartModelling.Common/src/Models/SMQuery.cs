using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of a query: the class it looks for (FilterClass) and its filter items. Its
    /// instances are the filter class's instances.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMQuery : SMObject, IScopable
    {
        [DataMember]
        private SMCollection<SMQueryItem> _queryItems = new SMCollection<SMQueryItem>();

        [DataMember]
        public SMMetaClass FilterClass { get; set; }

        public SMCollection<SMQueryItem> QueryItems
        {
            get { return _queryItems ?? (_queryItems = new SMCollection<SMQueryItem>()); }
        }

        public SMCollection<SMInstance> Instances
        {
            get { return FilterClass != null ? FilterClass.Instances : new SMCollection<SMInstance>(); }
        }

        protected override void CopyLists()
        {
            base.CopyLists();
            _queryItems = new SMCollection<SMQueryItem>(QueryItems);
        }
    }
}
