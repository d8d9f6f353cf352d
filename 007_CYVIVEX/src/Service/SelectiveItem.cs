/*
 * Abstract base for list entries, each carrying a string description as a TypePropertyValue. The
 * XmlInclude and KnownType lists name the typed subclasses for string, int, bool, DateTime, Guid,
 * double and GeoData values, so either serializer can handle an array declared as SelectiveItem.
 * Equality here covers only Description; TypedSelectiveItem adds its Value on top.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Interfaces;

namespace CYVIVEX.Service
{
    [XmlInclude(typeof(TypedSelectiveItem<string>))]
    [XmlInclude(typeof(TypedSelectiveItem<int>))]
    [XmlInclude(typeof(TypedSelectiveItem<bool>))]
    [XmlInclude(typeof(TypedSelectiveItem<DateTime>))]
    [XmlInclude(typeof(TypedSelectiveItem<Guid>))]
    [XmlInclude(typeof(TypedSelectiveItem<double>))]
    [XmlInclude(typeof(TypedSelectiveItem<GeoData>))]
    [DataContract,KnownType(typeof(TypedSelectiveItem<string>))]
    [KnownType(typeof(TypedSelectiveItem<int>))]
    [KnownType(typeof(TypedSelectiveItem<bool>))]
    [KnownType(typeof(TypedSelectiveItem<DateTime>))]
    [KnownType(typeof(TypedSelectiveItem<Guid>))]
    [KnownType(typeof(TypedSelectiveItem<double>))]
    [KnownType(typeof(TypedSelectiveItem<GeoData>))]
    public abstract class SelectiveItem : IEquatable<SelectiveItem>
    {
        [DataMember]
        public TypePropertyValue<string> Description { get; set; }
        public override bool Equals(object obj)
        {
            return obj is SelectiveItem && Equals((SelectiveItem) obj);
        }
        public bool Equals(SelectiveItem toCompare)
        {
            if (toCompare != null)
            {
                // Null descriptions on both sides count as equal; otherwise TypePropertyValue's
                // typed Equals compares the description's Value and IndexValues, not its
                // MetaPropertyID.
                if (Description != null)
                {
                    if (!Description.Equals(toCompare.Description))
                    {
                        return false;
                    }
                }
                else if (toCompare.Description != null)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
