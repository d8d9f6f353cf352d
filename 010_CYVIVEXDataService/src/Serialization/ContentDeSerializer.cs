/*
 * Turns service property values into live value items and supplies meta definitions through an
 * injected data factory. The factory passed to the constructor drives everything: without it,
 * Initialized is false, GetMetaDefinition returns null and CreateFactoryInstance falls back to the
 * base implementation. ConvertToValueItem matches the property value's runtime type and copies its
 * value and quality data into a private generic item.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.LiveValues;
using CYVIVEX.Service;
using CYVIVEX.Service.DTO.V244;

namespace CYVIVEX.DataService.Serialization
{
    internal class ContentDeSerializer : CYVIVEX.Abstract.Content.ContentDeSerializer
    {
        #region Members

        /// <summary>
        /// May be null; every member that uses it checks that first.
        /// </summary>
        private IDataFactory m_factory;

        #endregion

        #region Initialization

        public ContentDeSerializer(IDataFactory factory)
        {
            this.m_factory = factory;
        }
        /// <summary>
        /// Prefers the injected factory, so the base factory is created only when none was given.
        /// </summary>
        public override IDataFactory CreateFactoryInstance()
        {
            if (this.m_factory != null)
            {
                return this.m_factory;
            }
            return base.CreateFactoryInstance();
        }
        public override Boolean Initialized()
        {
            return this.m_factory != null;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Looks up an existing definition only, and yields null before initialization instead of
        /// throwing.
        /// </summary>
        protected override IMetaDefinition GetMetaDefinition(Guid metaID)
        {
            if (this.Initialized())
            {
                return this.m_factory.GetExistingMetaDefinitionInstance(metaID);
            }
            return null;
        }

        #endregion

        #region Member functions

        /// <summary>
        /// Returns null if either argument is null, if the value type is not one of the five
        /// handled, or if a nullable value has no value.
        /// </summary>
        public virtual ILiveValueItem ConvertToValueItem(PropertyValue propertyValue, ILiveValueKey key)
        {
            if (propertyValue != null && key != null)
            {
                // A type match whose value is null does not return; it falls through the remaining
                // checks to the final null, so an Int32 property holding null yields no item.
                if (propertyValue is TypePropertyValue<Double?>)
                {
                    if (((TypePropertyValue<Double?>)propertyValue).Value.HasValue)
                    {
                        return new ValueItem<Double?>(propertyValue.QualityInformation) { Key = key, Value = ((TypePropertyValue<Double?>)propertyValue).Value.Value };
                    }
                }
                if (propertyValue is TypePropertyValue<Int32?>)
                {
                    if (((TypePropertyValue<Int32?>)propertyValue).Value.HasValue)
                    {
                        return new ValueItem<Int32?>(propertyValue.QualityInformation) { Key = key, Value = ((TypePropertyValue<Int32?>)propertyValue).Value.Value };
                    }
                }
                // Strings are the exception to that rule: a null string still produces an item,
                // with a null Value.
                if (propertyValue is TypePropertyValue<String>)
                {
                    return new ValueItem<String>(propertyValue.QualityInformation) { Key = key, Value = ((TypePropertyValue<String>)propertyValue).Value };
                }
                if (propertyValue is TypePropertyValue<Boolean?>)
                {
                    if (((TypePropertyValue<Boolean?>)propertyValue).Value.HasValue)
                    {
                        return new ValueItem<Boolean?>(propertyValue.QualityInformation) { Key = key, Value = ((TypePropertyValue<Boolean?>)propertyValue).Value.Value };
                    }
                }
                if (propertyValue is TypePropertyValue<DateTime?>)
                {
                    if (((TypePropertyValue<DateTime?>)propertyValue).Value.HasValue)
                    {
                        return new ValueItem<DateTime?>(propertyValue.QualityInformation) { Key = key, Value = ((TypePropertyValue<DateTime?>)propertyValue).Value.Value };
                    }
                }
            }
            return null;
        }

        #endregion

        #region Inner class

        /// <summary>
        /// Carries the quality data next to the value; InternalAge and LastSync are never set here
        /// and stay null.
        /// </summary>
        private class ValueItem<T> : IValueItem<T>, ILiveValueItem
        {
            /// <summary>
            /// A null quality leaves TimeStamp, Age and Quality null rather than failing.
            /// </summary>
            public ValueItem(QualityInformation quality)
            {
                if (quality != null)
                {
                    this.TimeStamp = quality.ReadTimeStamp;
                    this.Age = quality.Age;
                    this.Quality = quality.Quality;
                }
            }
            public T Value { get; set; }
            public DateTime? TimeStamp { get; set; }
            public Int32? Quality { get; set; }
            public ILiveValueKey Key { get; set; }
            public Int32? Age { get; set; }
            public Int32? InternalAge { get; set; }
            public DateTime? LastSync { get; set; }
        }

        #endregion
    }
}
