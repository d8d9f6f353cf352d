/*
 * Keeps DateTime values so that reads return local time and writes treat an unspecified kind as
 * local. The zero-tick value is passed through unchanged in both directions. The display text
 * shows the value converted to UTC, prefixed with "UTC: ".
 */
using System;

namespace CYVIVEX.Content
{
    using CYVIVEX.Kernel;

    class DateTimeProperty : Property<DateTime>
    {
        internal override DateTime Value
        {
            get
            {
                DateTime dt = base.Value;
                // The zero-tick value, DateTime.MinValue, is returned as it is rather than
                // converted with ToLocalTime.
                if (dt.Equals(new DateTime(0)))
                {
                    return dt;
                }
                return dt.ToLocalTime();
            }
            set
            {
                base.Value = FixTimeZone(value);
            }
        }

        /// <summary>
        /// Marks an Unspecified value as Local without shifting its clock time, so ToLocalTime and
        /// ToUniversalTime treat it as local; Utc and Local values keep their kind.
        /// </summary>
        private DateTime FixTimeZone(DateTime value)
        {
            if (value.Kind == DateTimeKind.Unspecified)
            {
                return DateTime.SpecifyKind(value, DateTimeKind.Local);
            }
            return value;
        }

        /// <summary>
        /// A formatting failure is logged and gives null instead of throwing.
        /// </summary>
        protected override string ToDisplayValue(object value)
        {
            try
            {
                string format = this.FormatString;

                if (value != null)
                {
                    DateTime dtValue = ((DateTime)value).ToUniversalTime();
                    return "UTC: " + dtValue.ToString(format);
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(LogLevel.exception, this, ex);
            }
            return null;
        }

        internal override void SetValue(object value)
        {
            object result = value;
            if (value is DateTime)
            {
                result = FixTimeZone((DateTime)value);
            }

            base.SetValue(result);
        }
    }
}
