using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    /// <summary>
    /// This class provides base functionality for collectable classification. This interface is used for classification application within <see cref="IClassificationManager" /> . 
    /// A <see cref="IWinXContentTypedProvider"/> is usually build around the <see cref="CollectableClassification"/> class, and it provides logic 
    /// for which <see cref="IWinXContent"/> items (how its UID) are to be collected upon <see cref="ICollectableClassification.Instances()"/> call. 
    /// </summary>
    public abstract class CollectableClassification : BaseClassification, ICollectableClassification
    {
        /// <summary>
        /// Holds content UIDs only, so duplicates are ignored and membership does not keep content
        /// objects alive.
        /// </summary>
        private HashSet<Guid> m_instanceUIDS = new HashSet<Guid>();

        public CollectableClassification(string sessionId) : base(sessionId)
        {

        }

        /// <summary>
        /// This method should only be called by the Classification manager.
        /// </summary>
        /// <param name="instance"></param>
        public virtual void RegisterInstance(IWinXContent instance)
        {
            // Null instances are ignored; the Contains check is redundant with HashSet.Add but
            // harmless.
            if (instance != null && !m_instanceUIDS.Contains(instance.UID))
                m_instanceUIDS.Add(instance.UID);
        }

        /// <summary>
        /// Called when an instance is removed from the <see cref="IContentStorage" />
        /// </summary>
        /// <param name="instance"></param>
        public void DeRegisterInstance(IWinXContent instance)
        {
            if (instance != null && m_instanceUIDS.Contains(instance.UID))
                m_instanceUIDS.Remove(instance.UID);
        }

        /// <summary>
        /// Returns a snapshot copy, so later registrations do not change an array already handed
        /// out.
        /// </summary>
        public virtual Guid[] Instances()
        {
            return m_instanceUIDS.ToArray(); 
        }

        /// <summary>
        /// Replaces the set instead of clearing it, so arrays or sets taken earlier are unaffected.
        /// </summary>
        public override void Reset()
        {
            m_instanceUIDS = new HashSet<Guid>();
        }

        /// <summary>
        /// Indexes a UID under a value, creating the set on first use or when a null set is stored;
        /// a null value or dictionary is ignored.
        /// </summary>
        protected void RegisterInstance<T>(IDictionary<T, ISet<Guid>> dict, Guid uid, T value)
        {
            if (dict != null && value != null)
            {
                ISet<Guid> set = null;


                if (dict.TryGetValue(value, out set) && set != null)
                {
                    set.Add(uid);
                }
                else
                {
                    dict[value] = new HashSet<Guid>() { uid };
                }
            }
        }

        /// <summary>
        /// Always returns a new set, empty when nothing matches, so callers may modify it without
        /// touching the index.
        /// </summary>
        protected ISet<Guid> GetInstancesWithValue<T>(IDictionary<T, ISet<Guid>> dict, T value)
        {
            ISet<Guid> lst = null;

            if (dict != null && value != null && dict.TryGetValue(value, out lst) && lst != null)
                return new HashSet<Guid>(lst);

            return new HashSet<Guid>();
        }
    }
}
