using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Service;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.LiveValues;

namespace CYVIVEX.WinX.DataService
{
    /// <summary>
    /// ContentDeSerializer.
    /// </summary>
    internal class ContentDeSerializer : CYVIVEX.Abstract.Content.ContentDeSerializer
    {
        /// <summary>
        /// The factory
        /// </summary>
        private IDataFactory m_factory = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentDeSerializer" /> class.
        /// </summary>
        /// <param name="factory">The factory.</param>
        public ContentDeSerializer(IDataFactory factory)
        {
            m_factory = factory;
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <returns>IDataFactory.</returns>
        public override IDataFactory CreateFactoryInstance()
        {
            // A factory passed to the constructor takes precedence; the base class only supplies
            // one when none was given.
            if (this.m_factory != null)
            { return this.m_factory; }
            return base.CreateFactoryInstance();
        }

        /// <summary>
        /// Initializeds this instance.
        /// </summary>
        /// <returns>Bool.</returns>
        public override bool Initialized()
        {
            // Being initialized here means only that a factory was supplied, so a null factory
            // leaves meta definition lookups returning null.
            return this.m_factory != null;
        }

        /// <summary>
        /// Gets the meta definition.
        /// </summary>
        /// <param name="metaID">The meta identifier.</param>
        /// <returns>IMetaDefinition.</returns>
        protected override IMetaDefinition GetMetaDefinition(Guid metaID)
        {
            // Without a factory no lookup is attempted and callers must cope with a null
            // definition.
            if (this.Initialized())
            { return this.m_factory.GetExistingMetaDefinitionInstance(metaID); }
            return null;
        }

        /// <summary>
        /// Class ValueItem.
        /// </summary>
        private class ValueItem<T> : IValueItem<T>, ILiveValueItem
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ValueItem{T}"/> class.
            /// </summary>
            /// <param name="quality">The quality.</param>
            public ValueItem(CYVIVEX.Service.DTO.V244.QualityInformation quality)
            {
                // A value without quality information keeps a null time stamp, age and quality
                // rather than failing.
                if (quality != null)
                {
                    this.TimeStamp = quality.ReadTimeStamp;
                    this.Age = quality.Age;
                    this.Quality = quality.Quality;
                }
            }

            /// <summary>
            /// The value
            /// </summary>
            public T Value { get; set; }

            /// <summary>
            /// The time stamp
            /// </summary>
            public Nullable<DateTime> TimeStamp { get; set; }

            /// <summary>
            /// The quality
            /// </summary>
            public Nullable<int> Quality { get; set; }

            /// <summary>
            /// The key
            /// </summary>
            public ILiveValueKey Key { get; set; }

            /// <summary>
            /// The age
            /// </summary>
            public Nullable<int> Age { get; set; }

            /// <summary>
            /// The internal age
            /// </summary>
            public Nullable<int> InternalAge { get; set; }

            /// <summary>
            /// The last sync
            /// </summary>
            public Nullable<DateTime> LastSync { get; set; }
        }

        /// <summary>
        /// Converts the Service live value data to a ValueItem
        /// </summary>
        /// <param name="propertyValue">The value.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public virtual ILiveValueItem ConvertToValueItem(PropertyValue propertyValue, ILiveValueKey key)
        {
            // A null value or key yields null, as does any value type not matched below.
            if (propertyValue != null && key != null)
            {
                // Each nullable type is matched only when it carries a value, so a null double,
                // int, bool or DateTime falls through and the method returns null for it.
                if (propertyValue is TypePropertyValue<double?> && ((TypePropertyValue<double?>)propertyValue).Value != null)
                {
                    // The item is typed on the nullable type while the unwrapped value is stored,
                    // so consumers test against ValueItem of double? and not of double.
                    return new ValueItem<Nullable<double>>(propertyValue.QualityInformation) { Key = key, Value = (((TypePropertyValue<double?>)propertyValue).Value.Value) };
                }
                if (propertyValue is TypePropertyValue<int?> && ((TypePropertyValue<int?>)propertyValue).Value != null)
                {
                    return new ValueItem<Nullable<int>>(propertyValue.QualityInformation) { Key = key, Value = (((TypePropertyValue<int?>)propertyValue).Value.Value) };
                }
                // Strings are the exception: a null string still produces an item whose Value is
                // null.
                if (propertyValue is TypePropertyValue<string>)
                {
                    return new ValueItem<string>(propertyValue.QualityInformation) { Key = key, Value = (((TypePropertyValue<string>)propertyValue).Value) };
                }
                if (propertyValue is TypePropertyValue<bool?> && ((TypePropertyValue<bool?>)propertyValue).Value != null)
                {
                    return new ValueItem<Nullable<bool>>(propertyValue.QualityInformation) { Key = key, Value = (((TypePropertyValue<bool?>)propertyValue).Value.Value) };
                }
                if (propertyValue is TypePropertyValue<DateTime?> && ((TypePropertyValue<DateTime?>)propertyValue).Value != null)
                {
                    return new ValueItem<Nullable<DateTime>>(propertyValue.QualityInformation) { Key = key, Value = (((TypePropertyValue<DateTime?>)propertyValue).Value.Value) };
                }
            }
            return null;
        }
    }
}
