using System;

namespace CYVIVEX.WinX.Library.Enum
{
    /// <summary>
    /// Identifies the kinds of page. After Root and Auth the values rise in steps of eleven, from
    /// Content (11) to Map (77).
    /// </summary>
    public enum PageType
    {
        Undefined = 0,
        Root = 1,
        Auth = 2,
        Content = 11,
        Details = 22,
        Document = 33,
        QueryDetails = 44,
        POI = 55,
        Scan = 66,
        Map = 77
    }
}
