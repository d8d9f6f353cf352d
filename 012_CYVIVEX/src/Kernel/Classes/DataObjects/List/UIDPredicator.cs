/*
 * Holds one Guid so that Match, which has the shape of Predicate<T>, can select items whose UID
 * equals it.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel.Interfaces;

namespace CYVIVEX.Kernel.Classes.DataObjects.List
{
    public class UIDPredicator<T> where T : IUniqueIdentifiable
    {
        private Guid uid;

        public UIDPredicator(Guid criteria)
        {
            this.uid = criteria;
        }

        /// <summary>
        /// A null item never matches.
        /// </summary>
        public bool Match(T toCompare)
        {
            if (toCompare == null)
            {
                return false;
            }

            return this.uid.Equals(toCompare.UID);
        }
    }
}
