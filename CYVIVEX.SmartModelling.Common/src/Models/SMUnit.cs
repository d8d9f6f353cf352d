using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// Smart model of a unit (a quantity such as length) and the unit items it is measured in.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SMUnit : SMObject
    {
        [DataMember]
        private SMCollection<SMUnitItem> _unitItems = new SMCollection<SMUnitItem>();

        [DataMember]
        public string Symbol { get; set; }

        public SMCollection<SMUnitItem> UnitItems
        {
            get { return _unitItems ?? (_unitItems = new SMCollection<SMUnitItem>()); }
        }

        protected override void CopyLists()
        {
            base.CopyLists();
            _unitItems = new SMCollection<SMUnitItem>(UnitItems);
        }
    }
}
