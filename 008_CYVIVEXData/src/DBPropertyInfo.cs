/*
 * Holds one database column value for a property: its name, value, DB-null flag, ordinal index and
 * two validation-column flags.
 */
namespace CYVIVEX.Data
{
  
    public struct DBPropertyInfo
    {
        public string Name;
        public bool IsDBNull;
        public object Value;
        public int Index;
        public bool ValidationColumn;
        public bool ValidationUserColumn;

        /// <summary>
        /// A new instance starts as DB null, with value "" and `Index` -1.
        /// </summary>
        public DBPropertyInfo(string name)
        {
            Name = name;
            IsDBNull = true;
            Value = "";
            Index = -1;
            ValidationColumn = false;
            ValidationUserColumn = false;
        }
    }
}
