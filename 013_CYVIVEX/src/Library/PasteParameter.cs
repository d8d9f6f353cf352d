/*
 * Paste options: UIDs to paste, a Repeatable flag that starts true, and a keyed extras bag.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Library
{
    public class PasteParameter
    {
        public IList<Guid> Uids { get; set; }

        public bool Repeatable { get; set; } = true;

        public IDictionary<string, object> Extras { get; set; }
    }
}
