using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode.DAO.DTO
{
    /// <summary>
    /// What a statement needs to know about one column: the property it holds, its type, its width
    /// (0 when the type gives none) and the value index (-1 for the scalar value).
    /// </summary>
    public class PropertyColumnDetails
    {
        public PropertyColumnDetails(string propertyName, PropertyTypes propertyType, int columnWidth = 0, int index = -1)
        {
            PropertyName = propertyName;
            PropertyType = propertyType;
            ColumnWidth = columnWidth;
            Index = index;
        }

        public string PropertyName { get; set; }

        public PropertyTypes PropertyType { get; set; }

        public int ColumnWidth { get; set; }

        public int Index { get; set; }
    }
}
