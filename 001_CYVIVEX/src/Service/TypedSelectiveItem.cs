/*
 * Adds a typed payload to a selective item, copying the base state from an existing item and
 * exposing the payload both typed and, through GetValue, as object. Equality requires the base
 * parts to match first, then the payloads.
 */
using System.Runtime.Serialization;
using CYVIVEX.Kernel;
using System;

namespace CYVIVEX.Service
{
    [Serializable]
    [DataContract(Name="TypeSelectiveItemOf{0}")]
    public class TypedSelectiveItem<T> : CYVIVEX.Service.SelectiveItem, System.IEquatable<TypedSelectiveItem<T>>
    {
        public TypedSelectiveItem(CYVIVEX.Kernel.ISelectiveItem selItem, T value)
        {
            InitWithSelectiveItem(selItem);
            this.Value = value;
        }

        [DataMember]
        public T Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }

        /// <summary>
        /// Null or any other type is never equal; only the same closed generic type reaches the
        /// typed comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TypedSelectiveItem<T>)
                return Equals((TypedSelectiveItem<T>)obj);

            return false;
        }

        public virtual bool Equals(TypedSelectiveItem<T> toCompare)
        {
            if (!base.Equals(toCompare))
                return false;

            // Two null payloads match, a null payload never matches a non-null one, and otherwise
            // the payload's own Equals decides.
            if (this.Value != null)
            {
                if (!this.Value.Equals(toCompare.Value))
                    return false;
            }
            else
            {
                if (toCompare.Value != null)
                    return false;
            }
            return true;
        }
    }
}
