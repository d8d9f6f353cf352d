/*
 * Shared base for the deserializers: subclasses supply Initialized and the single-item
 * Deserialize. The base adds array conversion, a lazily created data factory and the
 * int-to-PropertyTypes mapping.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Service;

namespace CYVIVEX.Abstract.Content
{
    public abstract class Deserializer<TFrom, TTo>
    {
        private IDataFactory m_factory;

        public abstract bool Initialized();

        public abstract TTo Deserialize(TFrom item);

        /// <summary>
        /// Returns an empty list, not null, when uninitialized or when items is null; null results
        /// for single items are dropped, so the list may be shorter than the array.
        /// </summary>
        public virtual List<TTo> Deserialize(TFrom[] items)
        {
            var returnlist = new List<TTo>();
            if (Initialized() && items != null)
            {
                foreach (TFrom curr in items)
                {
                    TTo item = Deserialize(curr);
                    if (item != null)
                    {
                        returnlist.Add(item);
                    }
                }
            }
            return returnlist;
        }

        /// <summary>
        /// Created once on first use through CreateFactoryInstance, which subclasses can override
        /// to supply a different factory.
        /// </summary>
        protected virtual IDataFactory Factory
        {
            get 
            {
                if (m_factory == null)
                {
                    m_factory = CreateFactoryInstance();      
                }
                return m_factory; 
            }
        }

        public virtual IDataFactory CreateFactoryInstance()
        {
            return new ObjectFactory();
        }

        /// <summary>
        /// Unknown codes map to UNDEFINED rather than to an undefined enum value.
        /// </summary>
        public static PropertyTypes ConvertToPropertyType(int value)
        {
            if (Enum.IsDefined(typeof(PropertyTypes), value))
            {
                return (PropertyTypes)value;
            }
            return PropertyTypes.UNDEFINED;
        }
    }
}
