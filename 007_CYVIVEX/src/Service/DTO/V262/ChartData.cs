/*
 * Describes a chart as serializable data: a header, two axes, value series of x/y items, and
 * thresholds. Axis limits, item coordinates and threshold values are typed object, so one contract
 * can carry several kinds of value, and colours travel as plain ints. Only ChartData has
 * behaviour, a deep Clone done through DataContractSerializer.
 */
using System;
using System.Runtime.Serialization;
using CYVIVEX.Abstract.Content;
using System.IO;

namespace CYVIVEX.Service.DTO.V262
{
    [DataContract]
    public class ChartData : ICloneable
    {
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

        public object Clone()
        {
            // Round-trips the whole graph through XML in memory, so every axis, series array and
            // item comes back as a new instance; object-typed members survive only if the
            // serializer can resolve their runtime type.
            using (var stream = new MemoryStream())
            {
                var serializer = new DataContractSerializer(typeof(ChartData));
                serializer.WriteObject(stream, this);
                // Rewinds after writing; reading from the end position would find no data to
                // deserialize.
                stream.Seek(0, SeekOrigin.Begin);
                return serializer.ReadObject(stream);
            }
        }
    }

    [DataContract]
    public class ChartAxis
    {
        [DataMember]
        public string Header { get; set; }
        [DataMember]
        public double Interval { get; set; }
        [DataMember]
        public int DateTimeIntervalType { get; set; }
        [DataMember]
        public string LabelFormat { get; set; }
        [DataMember]
        public object Minimum { get; set; }
        [DataMember]
        public object Maximum { get; set; }
    }

    [DataContract]
    public class ChartValueSeries
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Color { get; set; }
        [DataMember]
        public ChartItem[] Items { get; set; }
    }

    [DataContract]
    public class ChartItem
    {
        [DataMember]
        public object XValue { get; set; }
        [DataMember]
        public object YValue { get; set; }
    }

    [DataContract]
    public class ChartThreshold
    {
        [DataMember]
        public object Value { get; set; }
        [DataMember]
        public int Color { get; set; }
    }
}
