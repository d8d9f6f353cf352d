using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Models.Enum;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of a selective list: the items a property's value is picked from, all of one
    /// data type.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMSelectiveList : SMObject
    {
        [DataMember]
        private SMCollection<SMSelectiveItem> _selectiveItems = new SMCollection<SMSelectiveItem>();

        [DataMember]
        public SMPropertyTypes DataType { get; set; }

        public SMCollection<SMSelectiveItem> SelectiveItems
        {
            get { return _selectiveItems ?? (_selectiveItems = new SMCollection<SMSelectiveItem>()); }
        }

        protected override void CopyLists()
        {
            base.CopyLists();
            _selectiveItems = new SMCollection<SMSelectiveItem>(SelectiveItems);
        }
    }
}
