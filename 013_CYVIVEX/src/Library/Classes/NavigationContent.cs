/*
 * Describes one navigation target with a Uid, display texts, a payload and optional extras;
 * identity rests only on the Uid, so stacks or sets treat entries with the same Uid as one.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Library.Classes
{
    public class NavigationContent : INavigationContent
    {
        #region Constructors

        public NavigationContent()
        {
        }

        #endregion

        #region INavigationContent

        public Guid Uid { get; set; }

        public string Name { get; set; }

        public string Prefix { get; set; }

        public string Suffix { get; set; }

        public bool PreferDetails { get; set; }

        public object Data { get; set; }

        #region IsNavBack

        public bool IsNavBack { get; set; }

        #endregion

        public IDictionary<string, object> Extras { get; set; }

        public void AddExtra(string key, object value)
        {
            // A null key is ignored; the dictionary is created on first use and a repeated key
            // overwrites its value.
            if (key == null) return;
            // create content dict
            if (Extras == null)
            {
                Extras = new Dictionary<string, object>();
            }

            Extras[key] = value;
        }

        #endregion

        // propper Equals and GetHashCode for NavigationStack

        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so a subclass instance never equals a
            // NavigationContent with the same Uid.
            if (obj == null || GetType() != obj.GetType())
                return false;

            var nc = (NavigationContent)obj;
            return nc.Uid.Equals(Uid);
        }

        public override int GetHashCode()
        {
            return Uid.GetHashCode();
        }
    }
}
