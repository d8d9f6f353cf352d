/*
 * A double property that converts between a base unit and its unit item's unit. Values written
 * through InternalSetDataValue are converted to the base unit. Reads, init-time index values and
 * target-property conversions are converted from it. Database values bypass the conversion. The
 * unit item can be set per instance, and otherwise comes from the meta property.
 */
namespace CYVIVEX.Content
{
	using System;
	using CYVIVEX.Kernel;



	internal class UnitProperty : Property<double>
	{
		private UnitItem m_unitItem;

		/// <summary>
		/// An item set through SetUnitItem takes precedence; otherwise the meta property's item is
		/// used, which dereferences MetaProperty.
		/// </summary>
		public override UnitItem UnitItem
		{
			get 
			{
				if (this.m_unitItem != null)
				{
					return m_unitItem;
				}
				return MetaProperty.UnitItem;
			}
		}

		#region internal

        public virtual void SetUnitItem(UnitItem uItem)
        {
            this.m_unitItem = uItem;
        }

		public override Unit UnitSystem
		{
			get 
			{
                if (this.UnitItem != null)
                {
                    return this.UnitItem.SIUnit;
                }
                else
                {
                    return null;
                }
			}
		}

		internal double? ConvertToUnitValue(object value, Boolean calcFromBaseUnit)
		{
			double? result = null;
			try
			{
                if (value == null)
                {
                    result = null;
                    return result;
                }
                else
                {
                    double v = Convert.ToDouble(value);
                    // Without a UnitItem the value is kept as it is.
                    if (this.UnitItem != null)
                    {
                        if (calcFromBaseUnit)
                        {
                            result = this.UnitItem.CalculateFromBaseUnit(v);
                        }
                        else
                        {
                            result = this.UnitItem.CalculateToBaseUnit(v);
                        }
                        return result;
                    }
                    return v;
                }
			}
			catch (Exception ex)
			{
				CYVIVEXKernel.LogException(ErrorCodes.ConvertToUnitValueFailed, this, ex);
			}

			return 0.0;
		}


        internal override bool InternalInitSetIndexValue(object value, int index)
        {
            return base.InternalInitSetIndexValue(this.ConvertToUnitValue(value, true), index);
        }

		internal override object GetValue()
		{
            return this.ConvertToUnitValue(base.GetValue(), true);
		}

		internal override object GetValue(int index)
		{
			return this.ConvertToUnitValue(base.GetValue(index), true);
		}


        /// <summary>
        /// Returns InternalGetDataValue directly, without ConvertToUnitValue, or null when the
        /// value is unset.
        /// </summary>
        internal override object GetDatabaseValue()
        {
            if (!this.IsNull())
            {
                return this.InternalGetDataValue(-1);
            }
            else
            {
                return null;
            }
        }

        internal override object GetDatabaseValue(int index)
        {
            if (!this.IsNull(index))
            {
                return this.InternalGetDataValue(index);
            }
            else
            {
                return null;
            }
        }

		protected override bool InternalSetDataValue(object value, int index)
		{
            return base.InternalSetDataValue(this.ConvertToUnitValue(value, false), index);
		}

        /// <summary>
        /// The input is never null, so the result has a value; a failed conversion comes back as
        /// 0.0.
        /// </summary>
        protected override double ConvertValueToTargetPropertyValue(double value)
        {
            return this.ConvertToUnitValue(value, true).Value;
        }

		#endregion
	}
}
