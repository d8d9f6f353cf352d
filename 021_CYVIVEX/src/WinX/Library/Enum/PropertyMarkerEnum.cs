using System;

namespace CYVIVEX.WinX.Library.Enum
{
    /// <summary>
    /// Marks a property as editable, read-only or an editable list; 0 means Undefined.
    /// </summary>
    public enum PropertyMarkerEnum
    {
        Undefined = 0,
        EditableProperty = 1,
        ReadOnly = 2,
        EditableList = 3
    }
}
