using System;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Ties a property of a meta class to the content object that limits its values.
    /// </summary>
    [Serializable]
    public class MetaDefsValidityBorderItem : IEquatable<MetaDefsValidityBorderItem>
    {
        public MetaDefsValidityBorderItem(Guid metaClassUID, string propertyName, Guid validityBorderUID)
        {
            this.MetaClassUID = metaClassUID;
            this.PropertyName = propertyName;
            this.ValidityBorderUID = validityBorderUID;
        }

        public Guid MetaClassUID { get; private set; }

        public string PropertyName { get; private set; }

        /// <summary>
        /// The UID of the content object that provides the value limits.
        /// </summary>
        public Guid ValidityBorderUID { get; private set; }

        public override bool Equals(object obj)
        {
            return obj is MetaDefsValidityBorderItem && Equals((MetaDefsValidityBorderItem)obj);
        }

        /// <summary>
        /// Items match by meta class and property name; the border object is what is looked up,
        /// so it takes no part.
        /// </summary>
        public bool Equals(MetaDefsValidityBorderItem other)
        {
            return other != null && MetaClassUID.Equals(other.MetaClassUID) && string.Equals(PropertyName, other.PropertyName);
        }

        public override int GetHashCode()
        {
            return MetaClassUID.GetHashCode() ^ (PropertyName == null ? 0 : PropertyName.GetHashCode());
        }
    }
}
