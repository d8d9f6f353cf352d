/*
 * Holds a nullable Guid that points at another object and turns it into a BaseClass on demand.
 * Resolution tries a per-instance cache first, then the Environment's system objects, then the
 * data factory. The factory lookup is typed by a MetaClass when one is given, otherwise it tries
 * system objects and then content objects. Every object that is resolved or assigned is cached
 * under its UID and dropped again when it raises Disposed. All setters store only the UID.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Content
{
    //Guid property. Has a LinkedObject that is a BaseClass
    internal class GuidProperty : Property<Guid?>
    {
        /// <summary>
        /// Guards every read and write of m_linkedObjects, including the removal done from the
        /// Disposed handler.
        /// </summary>
        private object linkedObjectsLock = new object();
        /// <summary>
        /// Cache of linked objects keyed by UID; Obj_Disposed removes entries, so a disposed object
        /// is not handed out again from here.
        /// </summary>
        private Dictionary<Guid, BaseClass> m_linkedObjects = new Dictionary<Guid, BaseClass>();

        /// <summary>
        /// Returns null on a cache miss, which lets FindLinkedObject move on to the next lookup
        /// source.
        /// </summary>
        private BaseClass FindFromHistory(Guid id)
        {
            BaseClass result = null;
            lock (linkedObjectsLock)
                if (m_linkedObjects.TryGetValue(id, out result))
                    return result;
            return null;
        }

        /// <summary>
        /// The first object cached for an id wins; because Disposed is subscribed only when an
        /// entry is added, each cached object gets one handler.
        /// </summary>
        private void AddToHistory(Guid id, BaseClass obj)
        {
            lock (linkedObjectsLock)
            {
                if (!m_linkedObjects.ContainsKey(id))
                {
                    m_linkedObjects.Add(id, obj);
                    obj.Disposed += Obj_Disposed;
                }
            }
        }

        private void Obj_Disposed(BaseClass sender)
        {
            lock (linkedObjectsLock)
            {
                if (m_linkedObjects.ContainsKey(sender.UID))
                    m_linkedObjects.Remove(sender.UID);
            }
        }

        /// <summary>
        /// When true, FindLinkedObject returns null, so LinkedObject is null, DisplayValue is empty
        /// and GetValue falls back to the raw Guid where that fallback applies.
        /// </summary>
        internal bool PreventLinkResolution { get; set; }
        /// <summary>
        /// Null, Guid.Empty or PreventLinkResolution short-circuit to null; otherwise the lookups
        /// run in order, and only a non-null result is cached.
        /// </summary>
        protected virtual BaseClass FindLinkedObject(Guid? id, MetaClass mClass = null)
        {
            if (id == null || id == Guid.Empty || PreventLinkResolution)
                return null;
            BaseClass result = FindFromHistory(id.Value);
            if (result == null)
                Environment.TryGetSystemObject(id.Value, out result);
            if (result == null)
            {
                if (mClass != null)
                {
                    result = Environment.CYVIVEXDataFactory().GetBaseObject(mClass, id.Value);
                }
                else
                {
                    result = Environment.CYVIVEXDataFactory().SystemObject(id.Value);
                    if (result == null)
                        result = Environment.CYVIVEXDataFactory().ContentObject(id.Value);
                }
            }
            if (result != null)
            {
                AddToHistory(result.UID, result);
            }
            return result;
        }

        /// <summary>
        /// The getter resolves on every read; the setter caches the assigned object, so the next
        /// read returns that same instance without reaching the factory.
        /// </summary>
        public override BaseClass LinkedObject
        {
            get => FindLinkedObject(Value);
            set
            {
                if (value != null)
                {
                    AddToHistory(value.UID, value);
                    Value = value.UID;
                }
                else
                    Value = null;
            }
        }

        public virtual BaseClass GetLinkedObject(MetaClass mClass)
        {
            if (mClass != null)
                return FindLinkedObject(Value, mClass);
            else
                return LinkedObject;
        }

        public override string DisplayValue()
        {
            return GetDisplayValue(LinkedObject);
        }

        private string GetDisplayValue(BaseClass item)
        {
            return item != null ? item.DisplayString : "";
        }

        /// <summary>
        /// Index -1 means the single value, any other index a slot; if nothing resolves and
        /// MetaProperty has no MetaReference, the raw Guid is returned instead, with Guid.Empty
        /// mapped to null.
        /// </summary>
        private object InternalGetValue(int index)
        {
            object result = null;
            if (index == -1)
                result = LinkedObject;
            else
                result = FindLinkedObject(GetIndexValue(index));
            if (result == null && MetaProperty != null && MetaProperty.MetaReference == null)
            {
                if (index == -1)
                    result = Value;
                else
                    result = GetIndexValue(index);
                if (result is Guid)
                    if (((Guid)result).Equals(Guid.Empty))
                        result = null;
            }
            return result;
        }

        internal override object GetValue()
        {
            return InternalGetValue(-1);
        }

        internal override object GetValue(int index)
        {
            return InternalGetValue(index);
        }

        /// <summary>
        /// The type checks are independent: null or DBNull clears the value, a BaseClass stores its
        /// UID and is cached, a Guid is stored, and any other type leaves Value unchanged.
        /// </summary>
        internal override void SetValue(object value)
        {
            if (value == null || value is DBNull)
                this.Value = null;
            if (value is BaseClass)
            {
                this.Value = ((BaseClass)value).UID;
                AddToHistory(((BaseClass)value).UID, (BaseClass)value);
            }
            if (value is Guid || value is Guid?)
                this.Value = (Guid?)value;
        }

        /// <summary>
        /// Same handling as SetValue for one indexed slot; null clears the slot and unrecognised
        /// types are ignored.
        /// </summary>
        internal override void SetValue(int index, object value)
        {
            if (value == null)
                this.SetIndexValue(index, (Guid?)value);
            if (value is BaseClass)
            {
                this.SetIndexValue(index, ((BaseClass)value).UID);
                AddToHistory(((BaseClass)value).UID, (BaseClass)value);
            }
            if (value is Guid? || value is Guid)
                this.SetIndexValue(index, (Guid?)value);
        }

        /// <summary>
        /// Null, a Guid? without a value and any type other than Guid or BaseClass all convert to
        /// null.
        /// </summary>
        protected override Guid? ConvertToContractValue(object value)
        {
            if (value is Guid)
                return (Guid)value;
            if (value is Guid?)
                if (((Guid?)value).HasValue)
                    return ((Guid?)value).Value;
            if (value is BaseClass)
                return ((BaseClass)value).UID;
            return null;
        }

        /// <summary>
        /// A Guid is shown as the linked object's DisplayString, or as an empty string if it does
        /// not resolve.
        /// </summary>
        protected override string ToDisplayValue(object value)
        {
            return (value is Guid) == true ? GetDisplayValue(FindLinkedObject((Guid)value)) : base.ToDisplayValue(value);
        }

        /// <summary>
        /// A null property is written to the database as null rather than as its Guid value.
        /// </summary>
        internal override object GetDatabaseValue()
        {
            return !IsNull() ? Value : null;
        }

        internal override object GetDatabaseValue(int index)
        {
            return !IsNull(index) ? GetIndexValue(index) : null;
        }
    }
}
