using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Service.DTO.V240
{
    /// <summary>
    /// Server-side state the kernel attaches to a content while serializing it (not sent):
    /// additional values that belong to the content's version although they are not part of the
    /// content itself.
    /// </summary>
    public partial class CyvivexContent
    {
        [NonSerialized]
        private SortedDictionary<Guid, string> m_additionalVersionInfo;

        /// <summary>
        /// Records a value (e.g. a computed count) under a key; the content's Version then also
        /// changes when such a value changes. A later value for the same key replaces the earlier one.
        /// </summary>
        public virtual void AddAdditionalVersionInfo(Guid key, object value)
        {
            if (m_additionalVersionInfo == null)
            {
                m_additionalVersionInfo = new SortedDictionary<Guid, string>();
            }
            m_additionalVersionInfo[key] = value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The stored version, combined with the additional version values when there are any.
        /// </summary>
        public override int Version
        {
            get
            {
                int version = base.Version;
                if (m_additionalVersionInfo == null || m_additionalVersionInfo.Count == 0)
                {
                    return version;
                }
                unchecked
                {
                    uint hash = 2166136261;
                    foreach (KeyValuePair<Guid, string> item in m_additionalVersionInfo)
                    {
                        string text = item.Key.ToString("N") + "=" + (item.Value ?? String.Empty) + ";";
                        foreach (char c in text)
                        {
                            hash = (hash ^ c) * 16777619;
                        }
                    }
                    return version * 31 + (int)hash;
                }
            }
            set
            {
                base.Version = value;
            }
        }
    }
}
