using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models.Enum
{
    /// <summary>
    /// How deleting objects of a scoped class is handled in a context: the kernel's
    /// ACMDeleteConfiguration value (0 not deleteable, 1 removed from the owner only, 2 deleteable)
    /// with the label the studio shows.
    /// </summary>
    [DataContract]
    public class SMACMDeleteConfig
    {
        public SMACMDeleteConfig(string label, int value)
        {
            Label = label;
            Value = value;
        }

        [DataMember]
        public string Label { get; private set; }

        [DataMember]
        public int Value { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as SMACMDeleteConfig;
            return other != null && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value;
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
