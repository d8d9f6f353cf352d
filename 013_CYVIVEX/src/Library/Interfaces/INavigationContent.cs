/*
 * Carries what a navigation request needs: a name or UID as target, payload data, extra named
 * values and a back-navigation flag.
 */
using System;

namespace CYVIVEX.Library.Interfaces
{
    public interface INavigationContent
    {
        string Name { get; set; }
        string Prefix { get; set; } // Also url_path
        string Suffix { get; set; }// Also url_hash
        bool PreferDetails { get; set; }
        Guid Uid { get; set; }
        object Data { get; set; }
        bool IsNavBack { get; set; }
        System.Collections.Generic.IDictionary<string, object> Extras { get; set; }
    }
}
