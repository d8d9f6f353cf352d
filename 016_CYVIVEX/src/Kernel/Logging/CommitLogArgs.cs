using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Logging
{
    /// <summary>
    /// Arguments for commit log events
    /// </summary>
    public class CommitLogArgs : EventArgs
    {
        /// <summary>
        /// Content marks an object commit and File a document commit; the session log prints a
        /// different label for each.
        /// </summary>
        public enum CommitType { Content, File }

        /// <summary>
        /// A collection of tuples containing the object to be commited (GUID), the commit type object (content/file) and the commit result (success/fail)
        /// </summary>
        public ISet<Tuple<string, CommitType, bool>> Results { get; set; }
    }
}
