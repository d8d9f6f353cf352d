using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.Common.Models
{
    /// <summary>
    /// A list of smart models (or of an interface they implement) with the look-ups the studio uses:
    /// by UID, by name keys, and copies taken under the list's lock so other threads can go on
    /// changing the list.
    /// </summary>
    [CollectionDataContract(IsReference = true)]
    public class SMCollection<T> : List<T> where T : class
    {
        public SMCollection()
        {
        }

        public SMCollection(IEnumerable<T> items)
            : base(items ?? Enumerable.Empty<T>())
        {
        }

        /// <summary>
        /// Copies the given items. With lockSource, a source that is an SMCollection is read under
        /// its lock, so the copy is consistent while other threads change the source.
        /// </summary>
        public SMCollection(IEnumerable<T> items, bool lockSource)
        {
            var source = items as SMCollection<T>;
            if (lockSource && source != null)
                AddRange(source.ThreadsafeCopy());
            else if (items != null)
                AddRange(items);
        }

        public object SyncRoot
        {
            get { return ((ICollection)this).SyncRoot; }
        }

        /// <summary>
        /// A copy of the list, taken under its lock.
        /// </summary>
        public List<T> ThreadsafeCopy()
        {
            lock (SyncRoot)
            {
                return new List<T>(this);
            }
        }

        public void AddAll(IEnumerable<T> items)
        {
            if (items != null) AddRange(items);
        }

        /// <summary>
        /// The items the predicate accepts, as a new collection.
        /// </summary>
        public new SMCollection<T> FindAll(Predicate<T> match)
        {
            return new SMCollection<T>(base.FindAll(match));
        }

        /// <summary>
        /// The first item that stands for the kernel object with this UID, or null.
        /// </summary>
        public T FindFirstSoftEquivalent(Guid uid)
        {
            return this.FirstOrDefault(item => (item as SMObject)?.UBIKID == uid);
        }

        /// <summary>
        /// The names of the items that contain the criterion (case-insensitive), each once: the keys
        /// Find takes.
        /// </summary>
        public List<string> GetStringKeys(string criterion)
        {
            var keys = new List<string>();
            if (string.IsNullOrEmpty(criterion)) return keys;
            foreach (var model in this.OfType<SMObject>())
            {
                var name = model.Name;
                if (name != null && name.IndexOf(criterion, StringComparison.OrdinalIgnoreCase) >= 0 && !keys.Contains(name))
                    keys.Add(name);
            }
            return keys;
        }

        /// <summary>
        /// The items whose name is one of the keys, limited to the given type (null for any).
        /// </summary>
        public SMCollection<T> Find(Type type, IEnumerable<string> keys)
        {
            var keySet = new HashSet<string>(keys ?? Enumerable.Empty<string>());
            return FindAll(item => (type == null || type.IsInstanceOfType(item))
                                   && item is SMObject model && model.Name != null && keySet.Contains(model.Name));
        }
    }
}
