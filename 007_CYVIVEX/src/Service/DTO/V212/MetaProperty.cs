/*
 * Data contracts for a meta property that can carry an optional value validity border, and for the
 * border types themselves: an abstract border and a generic border holding four bounds of one
 * value type. Equality cascades through the layers. MetaProperty first compares the base fields
 * and then its border. The border's Equals(object) goes to the virtual
 * Equals(ValueValidityBorder), and the generic border overrides that to reach its four-bound
 * comparison. Only six closed generic borders are registered as known types, so only those can be
 * sent where the abstract border is declared.
 */
using System;
using System.Diagnostics.Contracts;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CYVIVEX.Service.DTO.V212
{
    /// <summary>
    /// Adds a serialized validity border to the inherited meta property and makes the border part
    /// of equality.
    /// </summary>
    [DataContract]
    public class MetaProperty : Service.MetaProperty, IEquatable<MetaProperty>
    {
        [DataMember]
        public ValueValidityBorder ValueValidityBorder { get; set; }

        /// <summary>
        /// An exact MetaProperty goes to the typed comparison below. Any other Service.MetaProperty
        /// is compared only on the inherited fields, so the border plays no part in that case.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is MetaProperty)
            {
                return Equals((MetaProperty)obj);
            }

            return (obj is Service.MetaProperty && base.Equals(obj));
        }

        public bool Equals(MetaProperty toCompare)
        {
            // The inherited fields are checked first, and a mismatch there ends the comparison
            // before the border is read.
            if (!base.Equals(toCompare))
                return false;

            // Two null borders count as equal and a null on one side only does not. Otherwise the
            // border's own Equals decides, which for generic borders means all four bounds must
            // match.
            if (this.ValueValidityBorder == null)
            {
                if (toCompare.ValueValidityBorder != null)
                    return false;

            } else if (toCompare.ValueValidityBorder == null || !this.ValueValidityBorder.Equals(toCompare.ValueValidityBorder))
            {
                return false;
            }


            return true;

        }

    }


    /// <summary>
    /// The KnownType and XmlInclude lists register borders of string, int?, bool?, DateTime?, Guid?
    /// and double?, so both serializers can send these through the abstract type; a border over any
    /// other T is not registered here.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ValueValidityBorder<string>))]
    [KnownType(typeof(ValueValidityBorder<int?>))]
    [KnownType(typeof(ValueValidityBorder<bool?>))]
    [KnownType(typeof(ValueValidityBorder<DateTime?>))]
    [KnownType(typeof(ValueValidityBorder<Guid?>))]
    [KnownType(typeof(ValueValidityBorder<double?>))]
    [XmlInclude(typeof(ValueValidityBorder<string>))]
    [XmlInclude(typeof(ValueValidityBorder<int?>))]
    [XmlInclude(typeof(ValueValidityBorder<bool?>))]
    [XmlInclude(typeof(ValueValidityBorder<DateTime?>))]
    [XmlInclude(typeof(ValueValidityBorder<Guid?>))]
    [XmlInclude(typeof(ValueValidityBorder<double?>))]
    public abstract class ValueValidityBorder : IEquatable<ValueValidityBorder>
    {
        /// <summary>
        /// The hash is object's reference-based hash and is not derived from any compared value.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            return obj is ValueValidityBorder && Equals((ValueValidityBorder)obj);
        }

        /// <summary>
        /// At this level every border equals every other border; subclasses override this to narrow
        /// it.
        /// </summary>
        public virtual bool Equals(ValueValidityBorder toCompare)
        {
            return true;

        }
    }



    /// <summary>
    /// The {0} in the contract name is filled with the generic argument's contract name, so each
    /// closed border type gets its own name on the wire.
    /// </summary>
    [DataContract(Name = "ValueValidityBorder{0}")]
    public class ValueValidityBorder<T> : ValueValidityBorder, IEquatable<ValueValidityBorder<T>>
    {
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #region public properties

        /// <summary>
        /// The four bounds are independent settable values, and nothing here checks any ordering
        /// among them.
        /// </summary>
        [DataMember]
        public T MinLimit { get; set; }

        [DataMember]
        public T MinWarning { get; set; }

        [DataMember]
        public T MaxWarning { get; set; }

        [DataMember]
        public T MaxLimit { get; set; }

        #endregion

        #region IEquatable

        public override bool Equals(object obj)
        {
            // Only a border of exactly the same T can be equal; borders with a different value
            // type are rejected here.
            return obj is ValueValidityBorder<T> && Equals((ValueValidityBorder<T>)obj);
        }

        /// <summary>
        /// Routes to the typed comparison when the types match; a null border or one of another
        /// value type is not equal.
        /// </summary>
        public override bool Equals(ValueValidityBorder obj)
        {
            if (obj is ValueValidityBorder<T>)
                return Equals((ValueValidityBorder<T>)obj);

            return false;
        }

        /// <summary>
        /// The bounds are compared in the order MinLimit, MinWarning, MaxWarning, MaxLimit, and the
        /// method stops at the first mismatch; a null bound matches only null. For example, with
        /// MinLimit 0 on both sides and MinWarning null against 5, the method returns false at the
        /// second check.
        /// </summary>
        public virtual bool Equals(ValueValidityBorder<T> toCompare)
        {
            if (this.MinLimit == null)
            {
                if (toCompare.MinLimit != null)
                    return false;

            } else if (!this.MinLimit.Equals(toCompare.MinLimit))
            {
                return false;
            }

            if (this.MinWarning == null)
            {
                if (toCompare.MinWarning != null)
                    return false;

            } else if (!this.MinWarning.Equals(toCompare.MinWarning))
            {
                return false;
            }

            if (this.MaxWarning == null)
            {
                if (toCompare.MaxWarning != null)
                    return false;

            } else if (!this.MaxWarning.Equals(toCompare.MaxWarning))
            {
                return false;
            }

            if (this.MaxLimit == null)
            {
                if (toCompare.MaxLimit != null)
                    return false;

            } else if (!this.MaxLimit.Equals(toCompare.MaxLimit))
            {
                return false;
            }


            return true;

        }

        #endregion
    }
}
