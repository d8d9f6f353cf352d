/*
 * Data contract carrying, per Day, counts of Logins, Sessions and Concurrent plus
 * AverageSessionDuration; it holds only DataMember properties and no logic.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V480
{
    [DataContract]
    public class ConcurrentSessionInformation
    {
        [DataMember]
        public DateTime Day { get; set; }

        [DataMember]
        public int Logins { get; set; }

        [DataMember]
        public int Sessions { get; set; }

        [DataMember]
        public int Concurrent { get; set; }

        [DataMember]
        public double AverageSessionDuration { get; set; }
    }
}
