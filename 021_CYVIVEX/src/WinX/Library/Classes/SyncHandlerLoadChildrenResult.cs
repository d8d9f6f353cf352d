using System;
using System.Collections.Generic;

namespace CYVIVEX.WinX.Library.Classes
{
    /// <summary>
    /// Objects loaded on demand: the contents and relations the service returned, and the UIDs of the objects loaded.
    /// </summary>
    public class SyncHandlerLoadChildrenResult : SyncHandlerGetContentLevelsResult
    {
        public IList<Guid> LoadedContentUIDs { get; set; }
    }
}
