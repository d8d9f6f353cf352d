using System;

namespace CYVIVEX.WinX.Library.Enum
{
    /// <summary>
    /// Numeric values are fixed and may be stored, so do not renumber them.
    /// </summary>
    public enum ContentType
    {
        NormalContent = 0,
        Root = 1,
        Infrastructure = 2
    }
}
