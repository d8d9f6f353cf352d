using System;
using System.Linq;
using System.Reflection;

namespace CYVIVEX.Kernel.Utility
{

    public class EnumUtility
    {
        public const string DESCR = "Description";
        public const string ORDER = "Order";

        /// <summary>
        /// Get an attribute from current item.
        /// IMPORTANT. If T (type of result) is not equal to type of attribute value an empty result is returned without notification.
        /// </summary>
        /// <typeparam name="T">The result type of method.</typeparam>
        /// <param name="item">The current item of string which to get attribute from.</param>
        /// <param name="attribute">The name of requested attribute.</param>
        public static T GetAttribute<T>(object item, string attribute)
        {
            // Both arguments are checked before reflection. The item's string form is used as the
            // field name.
            if (item == null)
            {
                throw new ArgumentNullException("Item must not be null!");
            }

            if (string.IsNullOrEmpty(attribute))
            {
                throw new ArgumentNullException("attribute");
            }

            // Scans the named arguments of every attribute on the field named after item, usually
            // an enum member. Returns the first one whose name matches and whose value is already
            // a T. No conversion is attempted.
            var memInfo = item.GetType().GetField(item.ToString());
            if (memInfo != null)
            {
                var attList = memInfo.GetCustomAttributesData();
                if (attList != null && attList.Count > 0)
                {
                    // find first match 
                    foreach (var att in attList)
                    {
                        foreach (var arg in att.NamedArguments)
                        {
                            if (arg.TypedValue.Value is T && arg.MemberName.Equals(attribute))
                            {
                                return (T)arg.TypedValue.Value;
                            }
                        }
                    }
                }
            }
            // default return value is string representation of value
            if (typeof(T) == typeof(string))
            {
                return (T)Convert.ChangeType(item.ToString(), typeof(T));
            }
            // For any T other than string the result is default, for example 0 for int.
            return default(T);
        }

        /// <summary>
        /// Gets the display string.
        /// </summary>
        /// <param name="item">The item.</param>
        public static string GetDisplayString(object item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("Item must not be null!");
            }

            // Falls back to the member's name when it has no attributes, and to ToString when no
            // member has the value, such as a combined flags value.
            var memInfo = GetMember(item);
            if (memInfo != null)
            {
                var attList = memInfo.GetCustomAttributesData();
                if (attList != null && attList.Count > 0)
                {
                    // Uses the first named argument of the first attribute on the member. That
                    // attribute must have at least one named argument with a string value,
                    // otherwise the member's name is returned.
                    var display = attList[0].NamedArguments.Select(a => a.TypedValue.Value).FirstOrDefault() as string;
                    if (display != null)
                    {
                        return display;
                    }
                }
            }
            return memInfo?.Name ?? item.ToString();
        }

        /// <summary>
        /// Gets the member first declared with the value of an enum item, or null when no member
        /// has it. Enum.GetName and ToString give any one of the names of a value that has several
        /// (the aliases other parts use), so a name the code relies on is taken from here.
        /// </summary>
        /// <param name="item">The enum item.</param>
        public static FieldInfo GetMember(object item)
        {
            object value = Convert.ChangeType(item, Enum.GetUnderlyingType(item.GetType()));
            return item.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => value.Equals(field.GetRawConstantValue())).OrderBy(field => field.MetadataToken).FirstOrDefault();
        }
    }
}
