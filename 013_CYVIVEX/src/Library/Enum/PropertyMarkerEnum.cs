/*
 * Property edit markers; Undefined is 0 and therefore the default value.
 */
namespace CYVIVEX.Library.Enum
{
    public enum PropertyMarkerEnum
    {
        Undefined = 0,
        EditableProperty = 1,
        ReadOnly = 2,
        EditableList = 3
    }
}
