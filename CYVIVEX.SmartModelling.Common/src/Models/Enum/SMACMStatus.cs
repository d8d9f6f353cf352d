using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models.Enum
{
    /// <summary>
    /// What an application context lets its user do with a scoped property or query item: not
    /// published (undefined), hidden, visible or writable, with the label the studio shows.
    /// </summary>
    [DataContract]
    public class SMACMStatus
    {
        public enum SMACMStateOption
        {
            StateIsUndefined = 0,
            StateIsHidden = 1,
            StateIsVisible = 2,
            StateIsWritable = 3
        }

        public SMACMStatus(string label, SMACMStateOption option)
        {
            Label = label;
            Option = option;
        }

        [DataMember]
        public string Label { get; private set; }

        [DataMember]
        public SMACMStateOption Option { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as SMACMStatus;
            return other != null && other.Option == Option;
        }

        public override int GetHashCode()
        {
            return Option.GetHashCode();
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
