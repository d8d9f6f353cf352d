/*
 * Works out which properties can be changed together across several selected objects. IsEditable
 * filters single properties. GetCommonEditablePropertyIds counts editable meta UIDs over all
 * unlocked selections and keeps only those found on every selected object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Utility
{
    public class MassEditManager : IMassEditManager
    {
        public MassEditManager(string sessionId)
        {
            SessionId = sessionId;
        }

        protected string SessionId { get; private set; }

        private IDataProvider DataProvider
        {
            get
            {
                return Kernel.Kernel.GetDataProvider(SessionId);
            }
        }

        public bool IsEditable(IProperty p)
        {
            // Only a meta property whose Lockstatus is exactly Lock qualifies; a null property is
            // never editable.
            if (p == null || p.MetaProperty.Lockstatus != LockStatus.Lock)
            {
                return false;
            }

            if (p.MetaProperty.PropertyType == PropertyTypes.Document)
            {
                return false;
            }

            IHasRightDefinition comp = p as IHasRightDefinition;
            if (comp != null)
            {
                // An assigned right must be write access; a property without a right stays
                // editable.
                if (comp.Right.HasValue)
                    return comp.Right == UserRights.W;
            }

            return true;
        }

        public IList<Guid> GetCommonEditablePropertyIds(IList<ILockable> lockables)
        {
            List<Guid> list = new List<Guid>();

            if (lockables != null)
            {

                // Dictionary with the amount of all meta-properties
                IDictionary<Guid, int> properties = new Dictionary<Guid, int>();

                // Collect amount of unlocked meta-properties
                foreach (ILockable lockable in lockables)
                {
                    // Null or locked entries add no counts but still count in lockables.Count, so
                    // one locked selection empties the result. Example: three objects that all
                    // expose editable X give X a count of 3, so it is kept; if one is locked, X
                    // reaches 2 and is dropped.
                    if (lockable != null && lockable.Content != null && !lockable.IsLocked)
                    {
                        foreach (IProperty p in lockable.Content.Properties)
                        {
                            if (IsEditable(p))
                            {
                                if (properties.ContainsKey(p.MetaUID))
                                {
                                    properties[p.MetaUID] += 1;
                                }
                                else
                                {
                                    properties[p.MetaUID] = 1;
                                }
                            }
                        }
                    }
                }
                // .. and add all common (the amount is equal) meta properties to the output list
                list.AddRange(properties.Where(b => b.Value == lockables.Count).Select(b => b.Key));
            }

            return list;
        }
    }
}
