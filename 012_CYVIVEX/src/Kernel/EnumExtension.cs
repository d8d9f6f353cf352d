/*
 * Gives an enum value's display text: the Description attribute text on the member named by the
 * value, or else that member's name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace CYVIVEX.Kernel
{
    public static class EnumExtension
    {
        public static string GetEnumDescription(this Enum value)
        {
            DescriptionAttribute[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
            // When several Description attributes are found the first one is used, and with none
            // the value's ToString result is returned.
            return attributes != null && attributes.Any() ? attributes.First().Description : value.ToString();
        }
    }
}
