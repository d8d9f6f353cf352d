/*
 * Turns one group right into a one-line grid label made of its group id and its right; other
 * values or target types go to the base TypeConverter.
 */
using System.Diagnostics.CodeAnalysis;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Kernel.Classes.Format
{
    internal class ServiceGroupRightConverter : System.ComponentModel.TypeConverter
    {
        #region Display Formatting
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
        {
            if (destType == typeof(string) && value is GroupRight)
            {
                GroupRight item = (GroupRight)value;
                // A group id of 12 shows as "12 - " followed by the text of Right.
                return string.Format("{0} - {1}", item.GroupID, item.Right.ToString());
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion
    }
}
