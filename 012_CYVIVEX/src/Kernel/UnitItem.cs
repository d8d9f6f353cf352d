using System;

namespace CYVIVEX.Kernel
{
	/// <summary>
	/// a concrete unit (e.g. "l" for litre) with its conversion to the SI unit it belongs to:
	/// base value = value * SIFactor + SIOffset
	/// </summary>
	public class UnitItem : CYVIVEX.Content.ContentClass, IUnitItem
	{
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment?.GetSystemMetaClass(SystemObjects.UNITITEM);
        }

        public virtual string Symbol
        {
            get
            {
                string value;
                if (this.TryGetPropertyValue(SystemStrings.SYMBOL, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                this.TrySetPropertyValue(SystemStrings.SYMBOL, value);
            }
        }

        /// <summary>
        /// The SI unit this item converts to
        /// </summary>
        public virtual Unit SIUnit
        {
            get
            {
                return GetLinkedObject(SystemStrings.SIBASEREFERENCE) as Unit;
            }
            set
            {
                SetLinkedObject(SystemStrings.SIBASEREFERENCE, value);
            }
        }

        public virtual double SIFactor
        {
            get
            {
                double value;
                if (this.TryGetPropertyValue(SystemStrings.SIFACTOR, out value))
                {
                    return value;
                }
                return 1.0;
            }
            set
            {
                this.TrySetPropertyValue(SystemStrings.SIFACTOR, value);
            }
        }

        public virtual double SIOffset
        {
            get
            {
                double value;
                if (this.TryGetPropertyValue(SystemStrings.SIOFFSET, out value))
                {
                    return value;
                }
                return 0.0;
            }
            set
            {
                this.TrySetPropertyValue(SystemStrings.SIOFFSET, value);
            }
        }

        /// <summary>
        /// Converts a value given in this unit to the SI unit
        /// </summary>
        public virtual double CalculateToBaseUnit(double value)
        {
            return value * SIFactor + SIOffset;
        }

        /// <summary>
        /// Converts a value given in the SI unit to this unit
        /// </summary>
        public virtual double CalculateFromBaseUnit(double value)
        {
            return (value - SIOffset) / SIFactor;
        }
	}
}
