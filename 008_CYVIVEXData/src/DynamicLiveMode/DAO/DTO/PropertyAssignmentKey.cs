using System;

namespace CYVIVEX.Data.DynamicLiveMode.DAO.DTO
{
    /// <summary>
    /// Identifies one assignment of a property by its name and value index (-1 for the scalar
    /// value); used as dictionary key, so two keys with the same name and index are equal.
    /// </summary>
    public class PropertyAssignmentKey : IEquatable<PropertyAssignmentKey>
    {
        public string PropertyName { get; set; }

        public int Index { get; set; }

        public bool Equals(PropertyAssignmentKey other)
        {
            return other != null && Index == other.Index && string.Equals(PropertyName, other.PropertyName);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PropertyAssignmentKey);
        }

        public override int GetHashCode()
        {
            return ((PropertyName?.GetHashCode() ?? 0) * 397) ^ Index;
        }

        public override string ToString()
        {
            return PropertyName + "[" + Index + "]";
        }
    }
}
