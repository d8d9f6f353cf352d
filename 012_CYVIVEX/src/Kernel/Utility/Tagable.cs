/*
 * Stores arbitrary key/value tags on an object. Each entry can be given a validity period, after
 * which it counts as absent. Three dictionaries share the same keys: the value, the validity
 * period and the time it was added. Every access locks on the instance, so the three stay
 * consistent between threads.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Utility
{
    public class Tagable
    {
        private Dictionary<object, object> tags = new Dictionary<object, object>();
        private Dictionary<object, TimeSpan> validities = new Dictionary<object, TimeSpan>();
        private Dictionary<object, DateTime> addedWhen = new Dictionary<object, DateTime>();

        /// <summary>
        /// A null key is ignored. Any existing entry is first removed from all three dictionaries.
        /// A null value therefore only deletes the entry. A timestamp is kept only when a validity
        /// is given.
        /// </summary>
        public void SetTag(object key, object value, TimeSpan?validity = null)
        {
            lock (this)
            {
                if (key != null)
                {
                    if (tags.ContainsKey(key))
                    {
                        tags.Remove(key);
                    }
                    if (validities.ContainsKey(key))
                    {
                        validities.Remove(key);
                    }
                    if (addedWhen.ContainsKey(key))
                    {
                        addedWhen.Remove(key);
                    }
                    if (value != null)
                    {
                        tags.Add(key, value);
                        if (validity.HasValue)
                        {
                            validities.Add(key, validity.Value);
                            addedWhen.Add(key, DateTime.Now);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entries without a validity never expire. If an entry was added at 10:00 with 5 minutes,
        /// it is returned until just before 10:05. After that the first read deletes it and returns
        /// false.
        /// </summary>
        public bool TryRetrieveTag(object key, out object value)
        {
            lock (this)
            {
                if (key != null && tags.ContainsKey(key))
                {
                    if (validities.ContainsKey(key) && addedWhen.ContainsKey(key))
                    {
                        var validity = validities[key];
                        var addedat = addedWhen[key];
                        if (addedat.Add(validity) > DateTime.Now)
                        {
                            value = tags[key];
                            return true;
                        }
                        else
                        {
                            // Calling SetTag while holding the lock works because the lock can be
                            // re-entered by the same thread.
                            this.SetTag(key, null);
                            value = null;
                            return false;
                        }
                    }
                    else
                    {
                        value = tags[key];
                        return true;
                    }
                }
                value = null;
                return false;
            }
        }

    }

}
