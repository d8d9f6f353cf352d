using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V243
{
    /// <summary>
    /// push message showing a pop up text on the device
    /// </summary>
    [DataContract]
    public class PopUpText : CYVIVEX.Service.DTO.V223.PushDTO
    {
        /// <summary>
        /// Notification is the default and stays until a defined value is assigned, so StyleType
        /// always reads back a defined enum value.
        /// </summary>
        private PopUpTextStyleTypes m_style = PopUpTextStyleTypes.Notification;

        /// <summary>
        /// header of the pop up
        /// </summary>
        [DataMember]
        public string Header { get; set; }

        /// <summary>
        /// text lines of the pop up
        /// </summary>
        [DataMember]
        public string[] Text { get; set; }

        /// <summary>
        /// style of the pop up; undefined values are ignored
        /// </summary>
        [DataMember]
        public int StyleType
        {
            get
            {
                return (int)m_style;
            }
            set
            {
                // An undefined number is silently dropped and the previous style kept, instead of
                // throwing.
                if (Enum.IsDefined(typeof(PopUpTextStyleTypes), value))
                {
                    m_style = (PopUpTextStyleTypes)value;
                }
            }
        }

        /// <summary>
        /// optional reference to detailed information
        /// </summary>
        [DataMember]
        public Guid? DetailInformation { get; set; }
    }
}
