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
        Infrastructure = 2,

        // Names the data provider (020) gives its results by: None is a plain content level,
        // RootObject and ONLINELIBRARY the root objects; Undefined, All and ALL_CONTENTS stand for the
        // whole content set; documents, containers and the desktop are kinds of their own.
        None = NormalContent,
        RootObject = Root,
        ONLINELIBRARY = Root,
        Undefined = 3,
        All = Undefined,
        ALL_CONTENTS = Undefined,
        Document = 4,
        DOCUMENT = Document,
        Container = 5,
        Desktop = 6
    }
}
