using System;
using System.Linq;

namespace CYVIVEX.Utility
{
    /// <summary>
    /// Writes type names the way generated C# code spells them, e.g. "CYVIVEX.Kernel.PropertyValueValidation"
    /// plus "&lt;System.Boolean&gt;" for PropertyValueValidation&lt;bool&gt;.
    /// </summary>
    public static class CodeAssemblyUtitlity
    {
        /// <summary>
        /// The full name of the type (nested types joined with '.') without the generic arity suffix.
        /// </summary>
        public static string GetTypeNameWithoutGenericArity(Type type)
        {
            string name = type.IsNested ? GetTypeNameWithoutGenericArity(type.DeclaringType) + "." + type.Name
                                        : (String.IsNullOrEmpty(type.Namespace) ? type.Name : type.Namespace + "." + type.Name);
            int tick = name.LastIndexOf('`');
            return tick < 0 ? name : name.Substring(0, tick);
        }

        /// <summary>
        /// The generic arguments in C# form, e.g. "&lt;System.Int32&gt;"; empty for a non generic type.
        /// </summary>
        public static string GetGenericArgumentsString(Type type)
        {
            if (!type.IsGenericType)
                return String.Empty;
            return "<" + String.Join(", ", type.GetGenericArguments().Select(a => GetTypeNameWithoutGenericArity(a) + GetGenericArgumentsString(a))) + ">";
        }
    }
}
