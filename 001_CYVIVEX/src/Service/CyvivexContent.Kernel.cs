using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service
{
    /// <summary>
    /// Server-side state the kernel attaches to a content while serializing it (not sent): the
    /// view-cache classifications whose values are set once the view cache has the children.
    /// </summary>
    public partial class CyvivexContent
    {
        [NonSerialized]
        private List<IViewCacheRelevantClassification> m_classifications;

        /// <summary>
        /// Attaches a classification whose values are set later from the view cache.
        /// </summary>
        public virtual void AddClassification(IViewCacheRelevantClassification classification)
        {
            if (classification == null)
            {
                return;
            }
            if (m_classifications == null)
            {
                m_classifications = new List<IViewCacheRelevantClassification>();
            }
            if (!m_classifications.Contains(classification))
            {
                m_classifications.Add(classification);
            }
        }

        /// <summary>
        /// The attached classifications; false when there are none.
        /// </summary>
        public virtual bool HasClassifications(out IViewCacheRelevantClassification[] classifications)
        {
            classifications = m_classifications != null ? m_classifications.ToArray() : new IViewCacheRelevantClassification[0];
            return classifications.Length > 0;
        }
    }
}
