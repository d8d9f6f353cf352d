/*
 * Describes the allowed value range of a property as four limits: lower limit, lower warning,
 * upper warning and upper limit. The abstract non-generic class lets a meta property hold a border
 * of any value type. The generic class stores the limits typed. A border can be built from an
 * IPropertyValueValidation, evaluated for a content object where one applies, and two borders are
 * equal only if they have the same type argument and all four limits match.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CYVIVEX.Content;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V212
{
    /// <summary>
    /// These attributes tell the data-contract and XML serializers about the six closed generic
    /// borders that may appear where the abstract type is declared. A border with any other type
    /// argument is not declared to them here.
    /// </summary>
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
    [Serializable]
    [DataContract]
    public abstract class ValueValidityBorder : IEquatable<ValueValidityBorder>
    {
        /// <summary>
        /// Routes to the typed Equals, which the generic subclass overrides, so comparisons through
        /// the base type still check the limits.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ( obj is CYVIVEX.Service.DTO.V212.ValueValidityBorder ) { return Equals( ( CYVIVEX.Service.DTO.V212.ValueValidityBorder )obj ); }
            else return false;
        }

        /// <summary>
        /// At this level every border equals every other one; the generic class replaces this with
        /// a limit-by-limit comparison.
        /// </summary>
        public virtual bool Equals(ValueValidityBorder toCompare)
        {
            return true;
        }
    }

    /// <summary>
    /// The {0} placeholder is filled with the type argument's contract name, so each closed border
    /// type gets its own contract name.
    /// </summary>
    [DataContract(Name = "ValueValidityBorder{0}")]
    [Serializable]
    public class ValueValidityBorder<T> : CYVIVEX.Service.DTO.V212.ValueValidityBorder, IEquatable<ValueValidityBorder<T>>
    {

        #region - Constructor -

        /// <summary>
        /// Parameterless constructor for serializers; all four limits start as default(T), which is
        /// null for the nullable and string arguments.
        /// </summary>
        public ValueValidityBorder() : base() { }
        
        /// <summary>
        /// Erzeugt ein Objekt welches alle Limit fuer eine Property enthaelt
        /// </summary>
        public ValueValidityBorder(IPropertyValueValidation valueValidationObject, IContentClass contentObject)
            : base()
        {
            // A null validation object leaves all four limits at default(T).
            if (valueValidationObject != null)
            {
                // The checks are independent ifs, not else-ifs. If an object implements several
                // typed interfaces, each matching one writes the limits again, and the later one
                // overwrites those it supplies. T must be the nullable form of the validator's
                // value type, or string. Example: T = int? with an int validator unboxes 100 into
                // int? 100, but T = string with an int validator throws InvalidCastException in
                // the cast.
                if (valueValidationObject is IPropertyValueValidation<int>)           { this.SetAllLimitValues<int>((IPropertyValueValidation<int>)valueValidationObject, contentObject); }
                if (valueValidationObject is IPropertyValueValidation<double>)        { this.SetAllLimitValues<double>((IPropertyValueValidation<double>)valueValidationObject, contentObject); }
                if (valueValidationObject is IPropertyValueValidation<DateTime>)      { this.SetAllLimitValues<DateTime>((IPropertyValueValidation<DateTime>)valueValidationObject, contentObject); }
                if (valueValidationObject is IPropertyValueValidation<bool>)          { this.SetAllLimitValues<bool>((IPropertyValueValidation<bool>)valueValidationObject, contentObject); }
                if (valueValidationObject is IPropertyValueValidation<Guid>)          { this.SetAllLimitValues<Guid>((IPropertyValueValidation<Guid>)valueValidationObject, contentObject); }
                if (valueValidationObject is IPropertyValueValidation<string>)        { this.SetAllLimitValues<string>((IPropertyValueValidation<string>)valueValidationObject, contentObject); }
            }
        }

        #endregion

        #region - Public properties -

        [DataMember]
        public T MinLimit { get; set; }

        [DataMember]
        public T MinWarning { get; set; }

        [DataMember]
        public T MaxWarning { get; set; }

        [DataMember]
        public T MaxLimit { get; set; }

        #endregion

        #region - Private methodes -

        /// <summary>
        /// Each limit is assigned only when ExtractValue reports a value. Limits without one keep
        /// their current value. The four look-ups are independent, so their order does not matter.
        /// </summary>
        private void SetAllLimitValues<TNotNullableType>(IPropertyValueValidation<TNotNullableType> valueValidationObject, IContentClass contentObject)
        {
            if (valueValidationObject != null)
            {
                object limitValue;
                if (ExtractValue<TNotNullableType>(valueValidationObject, contentObject, ValidationValueType.MaxLimit, out limitValue))
                { this.MaxLimit = (T)limitValue;  }
                if (ExtractValue<TNotNullableType>(valueValidationObject, contentObject, ValidationValueType.MaxWarning, out limitValue))
                { this.MaxWarning = (T)limitValue; }
                if (ExtractValue<TNotNullableType>(valueValidationObject, contentObject, ValidationValueType.MinWarning, out limitValue))
                { this.MinWarning = (T)limitValue; }
                if (ExtractValue<TNotNullableType>(valueValidationObject, contentObject, ValidationValueType.MinLimit, out limitValue))
                { this.MinLimit = (T)limitValue; }
            }
        }

        /// <summary>
        /// Reports through its return value whether the validator of type T0 supplied the requested
        /// limit. The boxed value goes out in retValue, which stays null when nothing was found.
        /// </summary>
        private bool ExtractValue<T0>( IPropertyValueValidation valueValidationObject, IContentClass contentObject, ValidationValueType type, out object retValue)
        {
            retValue = null;
            if ( valueValidationObject is IPropertyValueValidation<T0>)
            {
                T0 res;
                // The content-specific value is used only when a content object is given and the
                // validator is enabled for it. Otherwise, even with a content object present, the
                // general value is asked for.
                if ( contentObject != null && valueValidationObject.EnabledForContentObject(contentObject) )
                {
                    if ( ( ( IPropertyValueValidation<T0> ) valueValidationObject ).ValidationValue(type, contentObject, out res) )
                    {
                        retValue = res;
                        return true;
                    }
                }
                else
                {
                    if ( ( ( IPropertyValueValidation<T0> ) valueValidationObject ).ValidationValue(type, out res) )
                    {
                        retValue = res;
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region equal members

        

        public override bool Equals(object obj)
        {
            // A border with a different type argument is never equal, even if the limits look
            // alike.
            if ( obj is CYVIVEX.Service.DTO.V212.ValueValidityBorder<T> ) { return Equals( ( CYVIVEX.Service.DTO.V212.ValueValidityBorder<T> )obj ); }
            else return false;
        }

        /// <summary>
        /// Overrides the base typed Equals, so a call through the abstract type also reaches the
        /// limit comparison.
        /// </summary>
        public override bool Equals(CYVIVEX.Service.DTO.V212.ValueValidityBorder obj)
        {
            if ( obj is CYVIVEX.Service.DTO.V212.ValueValidityBorder<T> ) { return Equals( ( CYVIVEX.Service.DTO.V212.ValueValidityBorder<T> )obj ); }
            else return false;
        }

        /// <summary>
        /// Compares the limits in the order MinLimit, MinWarning, MaxWarning, MaxLimit and stops at
        /// the first difference. In each pair, two nulls are equal and a null against a value is
        /// not. Example: MinLimit 5 against a null MinLimit returns false right away.
        /// </summary>
        public virtual bool Equals(ValueValidityBorder<T> toCompare)
        {
            if (this.MinLimit == null)
            {
                if (toCompare.MinLimit != null)
                {
                    return false;
                }
            }
            else
            {
                // Uses T's own Equals, so nullable numbers and dates compare by value and strings
                // by ordinal content.
                if (!this.MinLimit.Equals(toCompare.MinLimit))
                {
                    return false;
                }
            }

            if (this.MinWarning == null)
            {
                if (toCompare.MinWarning != null)
                {
                    return false;
                }
            }
            else
            {
                if (!this.MinWarning.Equals(toCompare.MinWarning))
                {
                    return false;
                }
            }

            if (this.MaxWarning == null)
            {
                if (toCompare.MaxWarning != null)
                {
                    return false;
                }
            }
            else
            {
                if (!this.MaxWarning.Equals(toCompare.MaxWarning))
                {
                    return false;
                }
            }

            if (this.MaxLimit == null)
            {
                if (toCompare.MaxLimit != null)
                {
                    return false;
                }
            }
            else
            {
                if (!this.MaxLimit.Equals(toCompare.MaxLimit))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
