using System.Collections.Concurrent;
using System.Runtime.Serialization;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Utility;

namespace CYVIVEX.SmartModelling.Common.Models.Enum
{
    /// <summary>
    /// A kernel property type as the studio shows and picks it: one shared instance per kernel
    /// value (GetInstance), described by the value's declared name (e.g. "String"). Two instances
    /// with the same kernel value are equal (a read model has its own instances).
    /// </summary>
    [DataContract]
    public class SMPropertyTypes
    {
        private static readonly ConcurrentDictionary<PropertyTypes, SMPropertyTypes> Instances =
            new ConcurrentDictionary<PropertyTypes, SMPropertyTypes>();

        private SMPropertyTypes(PropertyTypes value)
        {
            CYVIVEXValue = value;
        }

        public static SMPropertyTypes GetInstance(PropertyTypes value)
        {
            return Instances.GetOrAdd(value, v => new SMPropertyTypes(v));
        }

        [DataMember]
        public PropertyTypes CYVIVEXValue { get; private set; }

        public string Description
        {
            get { return EnumUtility.GetMember(CYVIVEXValue)?.Name ?? CYVIVEXValue.ToString(); }
        }

        public override bool Equals(object obj)
        {
            var other = obj as SMPropertyTypes;
            return other != null && other.CYVIVEXValue == CYVIVEXValue;
        }

        public override int GetHashCode()
        {
            return CYVIVEXValue.GetHashCode();
        }

        public override string ToString()
        {
            return Description;
        }
    }
}
