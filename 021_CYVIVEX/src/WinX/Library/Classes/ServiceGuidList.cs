/*
 * Holds a list of IServiceGuid entries behind the IList interface by passing every call to one
 * private List. Add appends an item only when no equal entry is already present, so adding the
 * same entry twice leaves Count at 1. The other members behave as List does, including its
 * exceptions for out-of-range indexes.
 */
namespace CYVIVEX.WinX.Library.Classes
{
    using System.Collections.Generic;

    using CYVIVEX.WinX.Library.Interfaces;

    public class ServiceGuidList : IList<IServiceGuid>
    {
        /// <summary>
        /// Created once in the constructor and never reassigned, so every member can use it without
        /// a null check.
        /// </summary>
        private readonly List<IServiceGuid> m_uidList;

        public ServiceGuidList()
        {
            this.m_uidList = new List<IServiceGuid>();
        }

        public IEnumerator<IServiceGuid> GetEnumerator()
        {
            return this.m_uidList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Equality comes from List.Contains, which uses the default comparer for IServiceGuid:
        /// reference identity unless the implementation overrides Equals. A second null is skipped
        /// the same way.
        /// </summary>
        public void Add(IServiceGuid item)
        {
            if (this.Contains(item) == false)
            {
                this.m_uidList.Add(item);
            }
        }

        public void Clear()
        {
            this.m_uidList.Clear();
        }

        public bool Contains(IServiceGuid item)
        {
            return this.m_uidList.Contains(item);
        }

        public void CopyTo(IServiceGuid[] array, int arrayIndex)
        {
            this.m_uidList.CopyTo(array, arrayIndex);
        }

        public bool Remove(IServiceGuid item)
        {
            return this.m_uidList.Remove(item);
        }

        public int Count
        {
            get { return this.m_uidList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public int IndexOf(IServiceGuid item)
        {
            return this.m_uidList.IndexOf(item);
        }

        public void Insert(int index, IServiceGuid item)
        {
            this.m_uidList.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this.m_uidList.RemoveAt(index);
        }

        public IServiceGuid this[int index]
        {
            get
            {
                return this.m_uidList[index];
            }
            set
            {
                this.m_uidList[index] = value;
            }
        }
    }
}
