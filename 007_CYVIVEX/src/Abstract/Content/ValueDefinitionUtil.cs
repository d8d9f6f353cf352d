using System;
using CYVIVEX.Contract.Resources;


namespace CYVIVEX.Abstract.Content
{
    /// <summary>
    /// Extensions to ValueDefinition
    /// </summary>
    public static class ValueDefinitionUtil
    {
        /// <summary>
        /// Tries to parse an int as a Value Definition, returning null if it is out of range
        /// in the other case the parsed type
        /// </summary>
        /// <param name="code">the value to parse</param>
        /// <returns>a ValueDefinition or null</returns>
        public static ValueDefinition? From(int? code)
        {
            // Null input and undefined codes both yield null, so callers cannot tell them apart.
            return code.HasValue && Enum.IsDefined(typeof (ValueDefinition), code.Value)
                       ? (ValueDefinition?) code.Value
                       : null;
        }

        /// <summary>
        /// Gets the human readable text of the current definition
        /// </summary>
        /// <param name="def">the definition to provide the text from</param>
        /// <returns>an human readable representation of the choosen definition</returns>
        public static string GetText(this ValueDefinition def)
        {
            // Texts come from the resource lookup and follow Resource.Culture. Values without
            // their own case fall back to the single-value text.
            switch (def)
            {
                case ValueDefinition.CollectionIn:
                    return Resource.ValueDef_CollectionIn;
                case ValueDefinition.InclusiveBetween:
                    return Resource.ValueDef_InclusiveBetween;
                case ValueDefinition.InclusiveGreater:
                    return Resource.ValueDef_InclusiveGreater;
                case ValueDefinition.InclusiveLess:
                    return Resource.ValueDef_InclusiveLess;
                case ValueDefinition.ExclusiveBetween:
                    return Resource.ValueDef_ExclusiveBetween;
                case ValueDefinition.ExclusiveGreater:
                    return Resource.ValueDef_ExclusiveGreater;
                case ValueDefinition.ExclusiveLess:
                    return Resource.ValueDef_ExclusiveLess;
                default:
                    return Resource.ValueDef_SingleValue;
            }
        }

        /// <summary>
        /// Helper method to make the comparision easier. The receivers ValueDefinition counts as
        /// already checked.
        /// </summary>
        /// <param name="def">the definition to use as comparision base</param>
        /// <param name="other">the value to be checked if it is equal</param>
        /// <returns><c>true</c> if both definitions are identical (also if both are non-user-based)</returns>
        public static bool LogicEquals(
            this ValueDefinition def,
            ValueDefinition? other)
        {
            // A null other counts as Default: Default compared with null is true, and any other
            // def compared with null is false.
            return other.HasValue ? def == other.Value : def == ValueDefinition.Default;
        }
    }
}
