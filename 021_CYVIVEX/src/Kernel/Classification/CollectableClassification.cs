/*
 * Keeps the set of instance GUIDs registered with a classification. Registering a duplicate or
 * deregistering an unknown id does nothing, Instances returns a copied array, and Reset forgets
 * all ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
    public abstract class CollectableClassification : BaseClassification
    {
        private HashSet<Guid> m_instanceUIDS = new HashSet<Guid>();

        public void RegisterInstance(Guid uid)
        {
            if (!m_instanceUIDS.Contains(uid))
            {
                m_instanceUIDS.Add(uid);
            }
        }

        public void DeRegisterInstance(Guid uid)
        {
            if (m_instanceUIDS.Contains(uid))
            {
                m_instanceUIDS.Remove(uid);
            }
        }

        public virtual Guid[] Instances()
        {
            return m_instanceUIDS.ToArray();
        }

        /// <summary>
        /// Swaps in a new empty set; arrays returned earlier by Instances are copies and keep their
        /// contents.
        /// </summary>
        public override void Reset()
        {
            m_instanceUIDS = new HashSet<Guid>();
        }
    }

}
