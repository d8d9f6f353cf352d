using System;

namespace CYVIVEX.Service
{
    /// <summary>
    /// A list of strings belonging to one meta definition item (e.g. the hash relevant property
    /// names of a meta class).
    /// </summary>
    [Serializable]
    public class MetaDefsMultiStrings
    {
        /// <summary>
        /// The strings, in the order given.
        /// </summary>
        protected internal string[] m_text;

        public MetaDefsMultiStrings(Guid id, string[] values)
        {
            this.ID = id;
            this.m_text = values;
        }

        /// <summary>
        /// The UID of the item the strings belong to.
        /// </summary>
        public Guid ID { get; private set; }
    }
}
