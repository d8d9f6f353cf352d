/*
 * Page types for content views, using spaced-out values, and content types, in which NormalContent
 * is 0 and therefore the default.
 */
using System;

namespace CYVIVEX.Library.Enum
{
    public enum ContentPageType
    {
        Undefined = 0,
        Content = 11,
        Details = 22,
        Document = 33,
        QueryDetails = 44
    }

    public enum ContentType
    {
        NormalContent = 0,
        Root = 1,
        Infrastructure = 2
    }
}
