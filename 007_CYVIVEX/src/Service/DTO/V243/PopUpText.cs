using System;
using System.Runtime.Serialization;
using CYVIVEX.Service.DTO.V223;

namespace CYVIVEX.Service.DTO.V243
{
    /// <summary>
    /// A push message to inform about special situations. This is not a UserInteractionRequest, because normally 
    /// it does not expect any confirmation as feedback.
    /// </summary>
    [DataContract]
    public class PopUpText : PushDTO
    {
        /// <summary>
        /// Provides a styling option for the message; does not determine the icon!
        /// </summary>
        [DataMember]
        public int StyleType
        {
            // The wire carries the style as an int, and reading always yields a defined value or
            // zero.
            get { return (int)m_style; }
            set
            {
                // Undefined codes are dropped silently, so the previous style stays. A new
                // instance keeps the enum's zero value.
                if (Enum.IsDefined(typeof(PopUpTextStyleTypes), value))
                    m_style = (PopUpTextStyleTypes)value;
            }
        }
        private PopUpTextStyleTypes m_style;

        [DataMember]
        public string Header { get; set; }

        /// <summary>
        /// The messages text content; to be shown on mobile application in ListView, does not depend on 
        /// used text renderer!
        /// </summary>
        [DataMember]
        public string[] Text { get; set; }

        /// <summary>
        /// If a specific task is closely to the text, it may be located here. This is optional information!
        /// </summary>
        [DataMember]
        public Guid? DetailInformation
        {
            get;
            set;
        }
    }
}
