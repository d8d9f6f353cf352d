/*
 * Holds the values of a property as a standalone IBaseProperty: one primary value plus an optional
 * fixed-size array of indexed values. Each value lives in its own PropertyValue<T> with a separate
 * null flag. Indexed setters and getters quietly ignore indices outside the array instead of
 * throwing. Display text, validation stamp and login, meta property and value records are plain
 * settable properties.
 */
namespace CYVIVEX.Content
{
    using System;
    using CYVIVEX.Kernel;
    using CYVIVEX.Kernel.ChangeLog;
    using CYVIVEX.Service.DTO.V260;
    using CYVIVEX.Service.DTO.V470;

    public class PropertyValueContract<T> : IBaseProperty
    {
        private PropertyValue<T> m_value;
        /// <summary>
        /// Allocated only when maxIndex is at least 0; its entries stay null until first written.
        /// </summary>
        private PropertyValue<T>[] m_values;
        private int m_maxIndex;


        /// <summary>
        /// Name
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Display value
        /// </summary>
        public virtual string StringDisplayValue { get; set; }

        /// <summary>
        /// Timestamp of last validation (may be null)
        /// </summary>
        public virtual DateTime? ValidationTimeStamp { get; set; }

        /// <summary>
        /// Login-UID of last validation (may be null)
        /// </summary>
        public virtual Guid? ValidationLoginUID { get; set; }


        /// <summary>
        /// Constructor
        /// </summary>
        public PropertyValueContract(int maxIndex)
        {
            m_value = new PropertyValue<T>();
            if (maxIndex >= 0)
            {
                // The length is maxIndex+1, so indices 0..maxIndex are valid. For example,
                // maxIndex 2 gives three slots, while -1 leaves m_values null so every indexed
                // call falls through.
                m_values = new PropertyValue<T>[maxIndex+1];
            }
            m_maxIndex = maxIndex;
        }

        public virtual int MaxIndex
        {
            get { return m_maxIndex; }
        }

        public virtual void SetValue(T value, bool isNull)
        {
            m_value.value = value;
            m_value.isNull = isNull;
        }

        /// <summary>
        /// A missing array, a negative index or one past the end is silently ignored; otherwise the
        /// slot is created on its first write.
        /// </summary>
        public virtual void SetValue(int index, T value, bool isNull)
        {
            if ((m_values != null) && (m_values.Length > index) && (index >= 0))
            {
                if (m_values[index] == null)
                {
                    m_values[index] = new PropertyValue<T>();
                }
                m_values[index].value = value;
                m_values[index].isNull = isNull;
            }
        }


        #region IBaseProperty Members


        public string DisplayValue()
        {
            return this.StringDisplayValue;
        }

        public bool IsNull()
        {
            return m_value.isNull;
        }

        public bool IsNull(int index)
        {
            // Any index without a stored slot counts as null, including negative and out-of-range
            // ones.
            return ((m_values == null) || (m_values.Length <= index) || (index < 0) || (m_values[index] == null) || (m_values[index].isNull));
        }

        public object GetValue()
        {
            return m_value.value;
        }

        public object GetValue(int index)
        {
            if ((m_values != null) && (m_values.Length > index) && (index >= 0) && (m_values[index] != null))
            {
                return m_values[index].value;
            }

            // Unset or out-of-range slots return default(T) boxed; for a struct T that is a zeroed
            // value rather than null, so use IsNull(index) to tell them apart.
            return default(T);
        }

        public IMetaProperty MetaProperty { get; set; }

        public virtual PropertyValueRecord[] ValueRecords { get; set; }

        #region Serverside validation properties

        /// <summary>
        /// property has been locked for dirty changes (only for robots)
        /// </summary>
        public bool Locked { get; set; }

        #endregion Serverside validation properties
        #endregion
    }
}
