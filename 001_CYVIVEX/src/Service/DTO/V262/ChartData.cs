/*
 * Chart payload made of a header, a primary and a secondary axis, value series and thresholds.
 * ToString shows the header when one is set.
 */
using System;
using System.Runtime.Serialization;

namespace CYVIVEX.Service.DTO.V262
{
    [DataContract]
    [Serializable]
    public class ChartData
    {
        public override string ToString()
        {
            // A null, empty or whitespace-only header gives just "ChartData".
            if (!string.IsNullOrWhiteSpace(Header))
            {
                return string.Format("ChartData-Header: {0}", Header);
            }
            return "ChartData";
        }

        [DataMember]
        public string Header { get; set; }

        [DataMember]
        public ChartAxis PrimaryAxis { get; set; }
        [DataMember]
        public ChartAxis SecondaryAxis { get; set; }

        [DataMember]
        public ChartValueSeries[] Series { get; set; }

        [DataMember]
        public ChartThreshold[] Thresholds { get; set; }
    }
}
