/*
 * Update result holding lists of prior contents and responses, plus commit snapshot strings keyed
 * by Guid; none are created here, so each starts null.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Library.Classes
{
    public class SyncHandlerUpdateResult : SyncHandlerResult
    {
        public IList<IContent> OldContent { get; set; }

        public IList<IResponseContent> Results { get; set; }

        public Dictionary<Guid, string> CommitSnapshots { get; set; }
    }
}
